/*
 * Checks the expedition calculation and the main window against Option's defaults. Option,
 * EnseiData and the other tables are static, so parallel runs are turned off. DefaultOptionTest
 * reruns Option's static constructor and refreshes the derived fleets and flags before every test.
 * The tests cover the ranking and reranking in the window, great success, daihatsu and fleet
 * costs, the interval cut, item and furniture means, and the skipping of malformed CSV rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Option, EnseiData and the other tables are static, so every test starts from Option's defaults.
/// </summary>
public abstract class DefaultOptionTest
{
    protected DefaultOptionTest()
    {
        // xUnit creates a new instance per test, so this runs before each one; invoking the type
        // initializer reruns Option's static constructor and puts its fields back to their
        // defaults.
        typeof(Option).TypeInitializer.Invoke(null, null);
        // Fleets and great-success flags are derived from Option, so they are rebuilt after the
        // reset.
        EnseiData.RefreshAllFleet();
        EnseiData.RefreshAllGreatSuccessFlag();
    }

    protected static Ensei Ensei(int number)
    {
        // Single throws if the number is absent or appears more than once.
        return EnseiData.Ensei.Single(p => p.Number == number);
    }
}

public class EnseiTests : DefaultOptionTest
{
    [Fact]
    public void MainWindowRanksEveryExpeditionAndReranksOnAWeight()
    {
        using (var form = new EnseiCalc.Form1())
        {
            var list = form.Controls.OfType<ListView>().Single();
            Assert.Equal(EnseiData.Ensei.Length, list.Items.Count);

            // 海上護衛任務: 90 minutes, so great success: 200 × 1.5 − (3 × 7 + 12) fuel.
            var top = list.Items[0];
            Assert.Equal("5", top.SubItems[0].Text);
            Assert.Equal("○", top.SubItems[3].Text);
            // 267 fuel per 90-minute run is 178 per hour.
            Assert.Equal("178.0/200.0/20.0/20.0", top.SubItems[4].Text);

            var steel = form.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.OfType<NumericUpDown>())
                .Where(n => n.DecimalPlaces == 1).ElementAt(2);
            steel.Value = 10;
            Assert.Equal("37", list.Items[0].SubItems[0].Text);
        }
    }

    [Fact]
    public void GreatSuccessDaihatsuAndFleetCostShapeTheResult()
    {
        // 海上護衛任務 (90 minutes) is a great success at the default limit of 90:
        // (1 + 2 × 0.05) × 1.5 × 200 − fuel of 3 睦月型 and 1 天龍型 at 5/10.
        var r = Ensei(5).CalcResource(2);
        Assert.Equal(new[] { "睦月型", "睦月型", "睦月型", "天龍型" }, Ensei(5).Fleet.Select(p => p.Name));
        // (1 + 2 × 0.05) × 1.5 × 200 = 330, minus the fleet's 33 fuel.
        Assert.Equal(330 - 33, r.Fuel);
        Assert.Equal(330, r.Bullet);
        Assert.Equal(80, r.Exp);

        // 警備任務 (20 minutes): no great success; 3 睦月型 at 3/10 cost 4 fuel and 4 ammo each.
        r = Ensei(3).CalcResource(0);
        // 18 = 30 − 12: the base fuel and ammo are reduced by 3 × 4 each.
        Assert.Equal(new[] { 18, 18, 40, 30 }, new[] { r.Fuel, r.Bullet, r.Steel, r.Exp });

        Option.GreatSuccessTimeLimit = 20;
        EnseiData.RefreshAllGreatSuccessFlag();
        Option.SelectedShips[(int)ShipType.DD] = ShipData.Ships.Single(p => p.Name == "吹雪型");
        EnseiData.RefreshAllFleet();
        r = Ensei(3).CalcResource(0);
        // At limit 20 the 20-minute run becomes a great success: 30 × 1.5 = 45, less 吹雪型's 4 fuel
        // and 6 ammo for each of three ships.
        Assert.Equal(new[] { 45 - 12, 45 - 18, 60 }, new[] { r.Fuel, r.Bullet, r.Steel });
    }

    [Fact]
    public void EfficiencyIsCutByTheIntervalOnlyForShorterRuns()
    {
        var r = Ensei(3).CalcResource(0);
        Assert.Equal("54.0/54.0/120.0/0.0", r.ResourcePerHourToString(1));
        // 18 fuel per 20-minute run is 54 per hour; the 36.0 fits each run taking 30 minutes at
        // the default interval.
        Assert.Equal("36.0/36.0/80.0/0.0", r.EfficiencyResourcePerHourToString(1));

        Option.Interval = 20;
        r = Ensei(3).CalcResource(0);
        // With an interval equal to the run time, efficiency matches the plain hourly figure.
        Assert.Equal("54.0/54.0/120.0/0.0", r.EfficiencyResourcePerHourToString(1));
    }

    [Fact]
    public void ItemsAreMeansAndFurnitureBoxesBecomeCoinsBySize()
    {
        // 防空射撃演習: first item, one small box at 50 %: 0.5 × 200 coins in 40 minutes.
        Assert.Equal(150.0, Ensei(6).CalcResource(0).PerHour.FurnitureCoin, 6);
        // 資源輸送任務: second item, one middle box: 500 coins in 480 minutes.
        var r = Ensei(12).CalcResource(0);
        // 500 coins over 8 hours.
        Assert.Equal(62.5, r.PerHour.FurnitureCoin, 6);
        Assert.Equal(500, r.Furniture.Max);
        // 囮機動部隊支援作戦: one develop material at 50 % and one large box in 720 minutes.
        r = Ensei(15).CalcResource(0);
        Assert.Equal(0.5 / 12, r.PerHour.Develop, 6);
        // 700 coins over 12 hours.
        Assert.Equal(700.0 / 12, r.PerHour.FurnitureCoin, 6);
        Assert.Equal(0.0, r.PerHour.Repair);
    }

    [Fact]
    public void MalformedExpeditionRowsAreSkipped()
    {
        // The real file's header is reused, so only the data rows differ.
        var header = File.ReadAllLines(Path.Combine("data", "遠征データ.csv"), System.Text.Encoding.GetEncoding("Shift_JIS"))[0];
        var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(dir, "data"));
        File.WriteAllLines(Path.Combine(dir, "data", "遠征データ.csv"), new[] {
            header,
            "海域,1,短い行,15,3,0",
            "海域,2,数字でない,三十,5,0,15,0,100,30,0,1,0,0,1,0,0,4,0,0,0,0,0,0,0,なし,なし",
            "海域,3,正しい行,20,3,3,30,30,30,40,0,0,0,0,0,0,0,3,0,0,0,0,0,0,0,なし,なし",
        }, System.Text.Encoding.GetEncoding("Shift_JIS"));
        var cwd = Directory.GetCurrentDirectory();
        try
        {
            Directory.SetCurrentDirectory(dir);
            // Reruns EnseiData's static constructor so that it reads the CSV under the new current
            // directory.
            typeof(EnseiData).TypeInitializer.Invoke(null, null);
            Assert.Equal(new[] { "正しい行" }, EnseiData.Ensei.Select(p => p.Name));
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            // Runs again after the directory is restored, so later tests see the real table.
            typeof(EnseiData).TypeInitializer.Invoke(null, null);
            Directory.Delete(dir, true);
        }
    }
}
