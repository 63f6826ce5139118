/*
 * Drives the air-superiority form and the types behind it. The form tests set grid combos through
 * the control tree and read back the labels. Other tests check how FleetProfile sums per-slot
 * values and how MapAirSup and EnemyFleetEdit filter enemy entries. Every test starts from
 * Option's defaults through DefaultOptionTest, which matters because the form writes into
 * Option.Profile[0].
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class AirSupTests : DefaultOptionTest
{
    private static int Plane(string name)
    {
        // Its result is also the combo index, since the grid lists AirplaneData.Airplanes in
        // order; -1 comes back for an unknown name.
        return Array.FindIndex(AirplaneData.Airplanes, p => p.Name == name);
    }

    [Fact]
    public void ProfileWithFightersIsSetAgainstAMapsEnemyFleet()
    {
        using (var form = new AirSupCalc())
        {
            // The fleet group box is added before the enemy one, and its combos come back in the
            // order they were added, so indexes 1 to 4 are row 0's slots.
            var fleet = form.Controls.OfType<GroupBox>().First().Controls.OfType<ComboBox>().ToArray();
            // Row 0: the ship, then its four slots.
            fleet[0].SelectedIndex = Array.FindIndex(ShipData.Ships, p => p.Name == "赤城型");
            fleet[1].SelectedIndex = fleet[2].SelectedIndex = fleet[3].SelectedIndex = Plane("烈風");
            fleet[4].SelectedIndex = Plane("零式艦戦21型");
            var enemy = form.Controls.OfType<GroupBox>().Last();
            var map = enemy.Controls.OfType<ComboBox>().Single();
            // Setting the index fires the map handler, which builds the working copy and fills the
            // enemy labels.
            map.SelectedIndex = Array.FindIndex(MapAirSupData.Profile, p => p.Name == "2-4ボス");

            // Slots 18, 18, 27 with 烈風 (10) and 10 with 零式艦戦21型 (5): 42 + 42 + 51 + 15.
            Assert.Equal("赤城型", Option.Profile[0].Ships[0].Name);
            Assert.Equal("零式艦戦21型", Option.Profile[0].Equip[0, 3].Name);
            Assert.Contains(form.Controls.OfType<GroupBox>().First().Controls.OfType<Label>(), l => l.Text == "艦隊の制空値：150");
            // Two 空母ヲ級 at 39.
            var labels = enemy.Controls.OfType<Label>().Select(l => l.Text).ToArray();
            // Labels come back in the order they were added: the enemy value first, then one per
            // condition; 234, 117, 52 and 26 fit 78 × 3, 1.5, 2/3 and 1/3, rounded down.
            Assert.Equal(new[] { "敵の制空値：78", "制空権確保：234", "航空優勢：117", "航空劣勢：52", "制空権喪失：26" }, labels);
        }
    }

    [Fact]
    public void FleetValueIsFlooredPerSlotAndFollowsTheIndexes()
    {
        var profile = new FleetProfile();
        profile.Ships[0] = ShipData.Ships.Single(p => p.Name == "赤城型");
        profile.Ships[1] = ShipData.Ships.Single(p => p.Name == "鳳翔型");
        profile.Equip[0, 0] = profile.Equip[0, 2] = profile.Equip[1, 0] = AirplaneData.Airplanes[Plane("烈風")];

        Assert.Equal(42, profile.CalcFleetAirSupValue(0, 0));
        Assert.Equal(42 + 51, profile.CalcFleetAirSupValue(0, -1));
        // Slot 0 of every ship: 赤城型's 42 plus 28 from 鳳翔型's first slot; the unset slots add
        // nothing.
        Assert.Equal(42 + 28, profile.CalcFleetAirSupValue(-1, 0));
        Assert.Equal(42 + 51 + 28, profile.CalcFleetAirSupValue(-1, -1));
        Assert.Throws<ArgumentOutOfRangeException>(() => profile.CalcFleetAirSupValue(6, 0));
        Assert.Throws<ArgumentOutOfRangeException>(() => profile.CalcFleetAirSupValue(0, 4));
        // -1 means all, but any other negative index is rejected like an index past the six ships
        // or four slots.
        Assert.Throws<ArgumentOutOfRangeException>(() => profile.CalcFleetAirSupValue(-2, -1));
    }

    [Fact]
    public void AddEnemyDropsUnknownNamesAndEmptyCounts()
    {
        var map = new MapAirSup("x");
        map.AddEnemy("空母ヲ級flagship", 1);
        map.AddEnemy("存在しない艦", 2);
        map.AddEnemy("空母ヲ級", 0);
        Assert.Equal(new[] { "空母ヲ級flagship" }, map.Enemy.Select(p => p.Type.Name));
        // Only the flagship is counted; its numbers fit 58 × 3, 1.5, 2/3 and 1/3, rounded down.
        Assert.Equal(new[] { 174, 87, 38, 19 }, map.CalcEnemyAirSupValue().RequiredAirSupValue);
    }

    [Fact]
    public void EnemyFleetEditReturnsOnlyCountsAboveZero()
    {
        var map = MapAirSupData.Profile.Single(p => p.Name == "2-4ボス").Clone();
        using (var edit = new EnemyFleetEdit(map))
        {
            var counts = edit.Controls.OfType<GroupBox>().Last().Controls.OfType<NumericUpDown>().ToArray();
            var labels = edit.Controls.OfType<GroupBox>().Last().Controls.OfType<Label>().Select(l => l.Text).ToList();
            // Counts and labels come back in the same order, so a label's index picks its count
            // box.
            counts[labels.IndexOf("空母ヲ級")].Value = 0;
            counts[labels.IndexOf("軽母ヌ級f")].Value = 1;

            var units = edit.OnClosing();
            // The short label 軽母ヌ級f becomes the full flagship name, and the entry set to 0 is
            // gone.
            Assert.Equal(new[] { "駆逐ロ級:2", "重巡リ級:1", "軽母ヌ級flagship:1", "戦艦ル級:1" }, units.Select(p => p.Type.Name + ":" + p.Num));
            // Calling OnClosing directly does not press OK, so Overwrite stays false.
            Assert.False(edit.Overwrite);
        }
    }
}
