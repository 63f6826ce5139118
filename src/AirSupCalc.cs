/*
 * Shows the air-superiority value of a chosen fleet profile next to the values an enemy fleet of a
 * chosen map calls for. The profile combo picks one of Option.Profile, and its handler copies that
 * profile's ships and planes into a 6×4 grid of combo boxes while loading mutes the grid's own
 * handlers. Picks made by hand in the grid are written straight back into the selected profile,
 * and the fleet total is then recomputed. The map combo replaces the working copy in map, which
 * the enemy-edit dialog may overwrite, and each change there reruns EnemyValueUpdate. The
 * constructor selects profile 0 and map 0 last, so both results are on screen when the form opens.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// 制空計算：艦隊プロファイルの制空値と、マップの敵編成から求めた必要制空値を並べる
/// </summary>
public class AirSupCalc : Form
{
    #region フィールド
    private ComboBox cb_profile, cb_map;
    /// <summary>
    /// One ship combo per fleet row; its Tag holds the row index that cb_ship_SelectedIndexChanged
    /// uses to pick the profile slot.
    /// </summary>
    private ComboBox[] cb_ship;
    /// <summary>
    /// Plane combos by [row, slot]; each Tag is a Point whose X is the row and Y the slot, read
    /// back by cb_equip_SelectedIndexChanged.
    /// </summary>
    private ComboBox[,] cb_equip;
    private Label lb_fleetvalue, lb_enemyvalue;
    /// <summary>
    /// One label per entry of AirSupConditionExt.Values; EnemyValueUpdate fills label i from
    /// condition i of the result, so a result with more conditions than Values has entries would
    /// index past this array.
    /// </summary>
    private Label[] lb_condition;
    private GroupBox gb_fleet, gb_enemy;
    private Button but_enemyedit;
    private MapAirSup map;      // 選択中のマップの複製（編集はこちらにだけ反映）
    private bool loading;       // プロファイルを画面に写している間はtrue
    #endregion

    #region コンストラクタ
    public AirSupCalc()
    {
        this.Size = new Size(620, 470);
        this.Text = "制空計算";
        this.StartPosition = FormStartPosition.CenterParent;
        this.MaximizeBox = false;
        this.FormBorderStyle = FormBorderStyle.Fixed3D;

        //プロファイル選択
        Label lb_profile = new Label() { Text = "プロファイル", AutoSize = true, Location = new Point(10, 13) };
        this.cb_profile = new ComboBox()
        {
            Location = new Point(90, 10),
            Width = 150,
            DropDownStyle = ComboBoxStyle.DropDownList,
        };
        this.cb_profile.Items.AddRange(Option.Profile.Select(p => p.Name).ToArray());

        //艦と装備：艦ごとに1行
        string[] shipname = ShipData.Ships.Select((p, i) => i == 0 ? p.Name : p.Type.ToStrShort() + " " + p.Name).ToArray();
        // Listed in the order of AirplaneData.Airplanes, so a slot combo's SelectedIndex indexes
        // that array directly.
        string[] planename = AirplaneData.Airplanes.Select(p => p.Name).ToArray();
        this.gb_fleet = new GroupBox()
        {
            Text = "艦隊",
            Location = new Point(10, 40),
            Size = new Size(590, 220),
        };
        this.cb_ship = new ComboBox[6];
        // Rows follow the six ship combos, four slots each, matching the [row, slot] shape of
        // Profile.Equip.
        this.cb_equip = new ComboBox[this.cb_ship.Length, 4];
        for (int j = 0; j < this.cb_ship.Length; j++)
        {
            this.cb_ship[j] = new ComboBox()
            {
                Location = new Point(10, 20 + 28 * j),
                Width = 130,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Tag = j,
            };
            this.cb_ship[j].Items.AddRange(shipname);
            this.cb_ship[j].SelectedIndexChanged += cb_ship_SelectedIndexChanged;
            this.gb_fleet.Controls.Add(this.cb_ship[j]);
            for (int k = 0; k < this.cb_equip.GetLength(1); k++)
            {
                this.cb_equip[j, k] = new ComboBox()
                {
                    Location = new Point(145 + 110 * k, 20 + 28 * j),
                    Width = 105,
                    DropDownStyle = ComboBoxStyle.DropDownList,
                    Tag = new Point(j, k),
                };
                this.cb_equip[j, k].Items.AddRange(planename);
                this.cb_equip[j, k].SelectedIndexChanged += cb_equip_SelectedIndexChanged;
                this.gb_fleet.Controls.Add(this.cb_equip[j, k]);
            }
        }
        this.lb_fleetvalue = new Label() { AutoSize = true, Location = new Point(10, 195) };
        this.gb_fleet.Controls.Add(this.lb_fleetvalue);

        //敵編成
        this.gb_enemy = new GroupBox()
        {
            Text = "敵編成",
            Location = new Point(10, 270),
            Size = new Size(590, 150),
        };
        this.cb_map = new ComboBox()
        {
            Location = new Point(10, 20),
            Width = 150,
            DropDownStyle = ComboBoxStyle.DropDownList,
        };
        this.cb_map.Items.AddRange(MapAirSupData.Profile.Select(p => p.Name).ToArray());
        this.cb_map.SelectedIndexChanged += cb_map_SelectedIndexChanged;
        this.but_enemyedit = new Button()
        {
            Text = "敵編成の編集",
            AutoSize = true,
            Location = new Point(170, 18),
        };
        this.but_enemyedit.Click += but_enemyedit_Click;
        this.lb_enemyvalue = new Label() { AutoSize = true, Location = new Point(10, 55) };
        this.lb_condition = new Label[AirSupConditionExt.Values.Length];
        for (int i = 0; i < this.lb_condition.Length; i++)
        {
            this.lb_condition[i] = new Label()
            {
                AutoSize = true,
                Location = new Point(10 + 140 * i, 85),
            };
        }
        this.gb_enemy.Controls.AddRange(new Control[] { cb_map, but_enemyedit, lb_enemyvalue });
        this.gb_enemy.Controls.AddRange(this.lb_condition);

        this.Controls.AddRange(new Control[] { lb_profile, cb_profile, gb_fleet, gb_enemy });

        // Hooked only now, after every grid combo exists, because the handler walks cb_ship and
        // cb_equip; the next line then fires it once to fill the grid and the fleet label.
        this.cb_profile.SelectedIndexChanged += cb_profile_SelectedIndexChanged;
        this.cb_profile.SelectedIndex = 0;
        // Fires cb_map_SelectedIndexChanged, which creates the first working copy; map stays null
        // until this line.
        this.cb_map.SelectedIndex = 0;
    }
    #endregion

    /// <summary>
    /// Read live on each use, so the handlers edit the profile object held in Option.Profile, which
    /// the tests check after changing the grid.
    /// </summary>
    private FleetProfile Profile
    {
        get { return Option.Profile[this.cb_profile.SelectedIndex]; }
    }

    #region イベント関係
    //プロファイルの艦と装備を画面に写す
    private void cb_profile_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Assigning SelectedIndex below raises the grid's SelectedIndexChanged 30 times (6 ships
        // plus 24 slots); without the flag each would write back into the profile and recompute
        // the total.
        this.loading = true;
        for (int j = 0; j < this.cb_ship.Length; j++)
        {
            // Array.IndexOf returns -1 for a ship not found in ShipData.Ships, and -1 leaves the
            // combo with no selection.
            this.cb_ship[j].SelectedIndex = Array.IndexOf(ShipData.Ships, this.Profile.Ships[j]);
            for (int k = 0; k < this.cb_equip.GetLength(1); k++)
            {
                this.cb_equip[j, k].SelectedIndex = Array.IndexOf(AirplaneData.Airplanes, this.Profile.Equip[j, k]);
            }
        }
        this.loading = false;
        // Computed once, after the whole grid is set.
        FleetValueUpdate();
    }

    private void cb_ship_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.loading) return;
        ComboBox cb = sender as ComboBox;
        // The row from Tag picks the profile slot; SelectedIndex maps into ShipData.Ships because
        // the items were built from that array in order.
        this.Profile.Ships[(int)cb.Tag] = ShipData.Ships[cb.SelectedIndex];
        FleetValueUpdate();
    }

    private void cb_equip_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.loading) return;
        ComboBox cb = sender as ComboBox;
        Point jk = (Point)cb.Tag;
        this.Profile.Equip[jk.X, jk.Y] = AirplaneData.Airplanes[cb.SelectedIndex];
        FleetValueUpdate();
    }

    private void cb_map_SelectedIndexChanged(object sender, EventArgs e)
    {
        // A new copy on each map change drops any enemy edits made to the previous map's copy.
        this.map = MapAirSupData.Profile[this.cb_map.SelectedIndex].Clone();
        EnemyValueUpdate();
    }

    //OKで閉じたときだけ複製の敵編成を置き換える
    private void but_enemyedit_Click(object sender, EventArgs e)
    {
        using (var edit = new EnemyFleetEdit(this.map))
        {
            edit.ShowDialog(this);
            if (edit.Overwrite)
            {
                // Clear then AddRange replaces the enemy list as a whole with what the dialog
                // returns; the tests show OnClosing returns only entries whose count is above
                // zero.
                this.map.Enemy.Clear();
                this.map.Enemy.AddRange(edit.OnClosing());
            }
        }
        // Runs after every close, whether or not the list was replaced.
        EnemyValueUpdate();
    }
    #endregion

    #region アップデート系
    private void FleetValueUpdate()
    {
        // Passing -1 for both indexes sums all ships and all slots; the tests show (0, 0) is one
        // slot, (0, -1) every slot of ship 0 and (-1, 0) slot 0 of every ship, for example 42 + 51
        // + 28 = 121 across two carriers.
        this.lb_fleetvalue.Text = "艦隊の制空値：" + this.Profile.CalcFleetAirSupValue(-1, -1);
    }

    private void EnemyValueUpdate()
    {
        // Conditions and RequiredAirSupValue are parallel arrays read with the same index; for two
        // 空母ヲ級 the tests expect 78, then 234, 117, 52 and 26 from 制空権確保 to 制空権喪失.
        AirCombatValue value = this.map.CalcEnemyAirSupValue();
        this.lb_enemyvalue.Text = "敵の制空値：" + value.EnemyValue;
        for (int i = 0; i < value.Conditions.Length; i++)
        {
            this.lb_condition[i].Text = value.Conditions[i].ToStringAirCondition() + "：" + value.RequiredAirSupValue[i];
            this.lb_condition[i].ForeColor = value.Conditions[i].ToColor();
        }
    }
    #endregion
}
