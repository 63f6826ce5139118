/*
 * Checks that settings survive and that the settings, level and sorting helpers compute what the
 * screens show. The main window writes setting.config on close and restores it on the next start.
 * An OptionSerial round trip through XML gives Option back its values, while a failed import
 * leaves the old ship and profile arrays in place. OK in the Setting dialog changes the expedition
 * fleets. LevelTests cover the level screen, the exp tables and the column comparer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;

public class SettingsTests : DefaultOptionTest, IDisposable
{
    public void Dispose()
    {
        // Runs after each test and removes the file the main window writes on close, so the next
        // window starts from defaults.
        File.Delete("setting.config");
    }

    private static OptionSerial RoundTrip(OptionSerial serial)
    {
        var serializer = new XmlSerializer(typeof(OptionSerial));
        var text = new StringWriter();
        serializer.Serialize(text, serial);
        // Option is reset before deserialising, so any value that matches afterwards must have
        // come through the XML and not from Option's live state.
        typeof(Option).TypeInitializer.Invoke(null, null);
        return (OptionSerial)serializer.Deserialize(new StringReader(text.ToString()));
    }

    [Fact]
    public void MainWindowKeepsTheSettingsAcrossRuns()
    {
        // Removes any earlier file so the first window starts from defaults.
        File.Delete("setting.config");
        using (var form = new EnseiCalc.Form1())
        {
            // Show creates the window; Close on a form that was never shown only disposes it,
            // without raising FormClosed.
            form.Show();
            // Set after construction and still saved, because the snapshot is taken when the form
            // closes.
            Option.Interval = 45;
            Option.LevelAfter = 70;
            form.Close();
        }

        // With Option reset, the second window can only get these values from the file.
        typeof(Option).TypeInitializer.Invoke(null, null);
        using (var form = new EnseiCalc.Form1())
        {
            Assert.Equal(45, Option.Interval);
            Assert.Equal(70, Option.LevelAfter);
            // The interval box is the second NumericUpDown in the first group box.
            var interval = form.Controls.OfType<GroupBox>().First().Controls.OfType<NumericUpDown>().ElementAt(1);
            Assert.Equal(45, interval.Value);
        }
    }

    [Fact]
    public void ImportGivesBackWhatTheSnapshotHeld()
    {
        Option.SelectedShips[(int)ShipType.DD] = ShipData.Ships.Single(p => p.Name == "吹雪型");
        Option.PrimarilyProb = 0.3;
        Option.Interval = 60;
        Option.LevelBefore = 12;
        Option.MapChecked[2] = false;
        Option.Profile[1].Ships[0] = ShipData.Ships.Single(p => p.Name == "赤城型");
        Option.Profile[1].Equip[0, 3] = AirplaneData.Airplanes.Single(p => p.Name == "烈風");

        Option.Import(RoundTrip(new OptionSerial()));

        Assert.Equal("吹雪型", Option.SelectedShips[(int)ShipType.DD].Name);
        Assert.Equal(0.3, Option.PrimarilyProb);
        Assert.Equal(60, Option.Interval);
        Assert.Equal(12, Option.LevelBefore);
        Assert.Equal(new[] { true, true, false, true }, Option.MapChecked.Take(4));
        Assert.Equal("赤城型", Option.Profile[1].Ships[0].Name);
        Assert.Equal("烈風", Option.Profile[1].Equip[0, 3].Name);
        // A slot that was never set comes back as なし.
        Assert.Equal("なし", Option.Profile[1].Equip[0, 2].Name);
    }

    [Fact]
    public void ImportFailsOnANameThatIsNotInTheTablesAndKeepsTheOldShipsAndProfiles()
    {
        var ships = Option.SelectedShips;
        var serial = new OptionSerial();
        serial.SelectedShips_Name[1] = "存在しない型";
        Assert.Throws<InvalidOperationException>(() => Option.Import(serial));
        // Assert.Same checks that the failed import kept the very same array object, not just
        // equal contents.
        Assert.Same(ships, Option.SelectedShips);

        var profiles = Option.Profile;
        serial = new OptionSerial();
        serial.ProfileAirplane[1][0][0] = "存在しない機";
        Assert.Throws<InvalidOperationException>(() => Option.Import(serial));
        Assert.Same(profiles, Option.Profile);
    }

    [Fact]
    public void SettingOkChangesTheExpeditionFleets()
    {
        // A saved ship that the list doesn't hold leaves its box empty; OK keeps it.
        Option.SelectedShips[(int)ShipType.CL] = Ship.Dummy;
        using (var setting = new Setting())
        {
            setting.Show();
            var dd = setting.Controls.OfType<GroupBox>().First().Controls.OfType<ComboBox>().First();
            // The combo's Tag holds the ship array it lists, so its index maps back to a ship.
            dd.SelectedIndex = Array.FindIndex((Ship[])dd.Tag, p => p.Name == "島風型");
            setting.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
        }
        Assert.Equal("島風型", Option.SelectedShips[(int)ShipType.DD].Name);
        Assert.Same(Ship.Dummy, Option.SelectedShips[(int)ShipType.CL]);
        // Expedition 1's first ship follows the DD choice without a refresh call in the test.
        Assert.Equal("島風型", EnseiData.Ensei.Single(p => p.Number == 1).Fleet[0].Name);
    }
}

public class LevelTests : DefaultOptionTest
{
    [Fact]
    public void LevelScreenShowsTheExpNeededAndTheBattlesPerMap()
    {
        Option.LevelAfter = 3;
        using (var level = new Level())
        {
            // 300 exp are needed to reach level 3.
            Assert.Equal("300", level.Controls.OfType<TextBox>().Last().Text);
            var first = level.Controls.OfType<ListView>().Single().Items[0];
            // 1-1, flagship and MVP: 30 × 1.2 × 1.5 × 2 = 108 exp at S, 90 at A and B.
            Assert.Equal(new[] { "2.8", "3.3", "3.3" }, first.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(p => p.Text));
        }
    }

    [Fact]
    public void ExpTablesFollowLevelsRanksAndBonuses()
    {
        Assert.Equal(300, LevelData.Total[2] - LevelData.Total[0]);
        Assert.Equal(1000000, LevelData.Total[98]);

        var map = new MapBase("x", "x", 35, 70, 100);
        Assert.Equal(42, map.UnitExp(false, false, BattleRank.S));
        Assert.Equal(25, map.UnitExp(false, false, BattleRank.D));
        // With both flags, A turns the base of 35 into 105.
        Assert.Equal(105, map.UnitExp(true, true, BattleRank.A));
        Assert.Equal(35, map.UnitExp(true, true, BattleRank.E));

        // 56 = 0.8 × 70; without the flag, rank C gives no admiral exp.
        Assert.Equal(56, map.AdmiralExp(false, BattleRank.A));
        Assert.Equal(0, map.AdmiralExp(false, BattleRank.C));
        Assert.Equal(240, map.AdmiralExp(true, BattleRank.S));
        Assert.Equal(70, map.AdmiralExp(true, BattleRank.C));
    }

    [Fact]
    public void ComparerOrdersNumbersAsNumbersAndFlipsOnTheSameColumn()
    {
        var comparer = new ListViewItemComparer();
        comparer.ColumnModes = new[] { ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.Double };
        var nine = new ListViewItem(new[] { "b", "9.5" });
        var ten = new ListViewItem(new[] { "a", "10.0" });

        comparer.Column = 1;
        // In Double mode "9.5" sorts before "10.0", which a string comparison would reverse.
        Assert.True(comparer.Compare(nine, ten) < 0);
        comparer.Column = 1;
        // Selecting the same column again flips the direction.
        Assert.True(comparer.Compare(nine, ten) > 0);
        comparer.Column = 0;
        // On column 0, the item holding "b" is put ahead of the one holding "a".
        Assert.True(comparer.Compare(nine, ten) < 0);
    }
}
