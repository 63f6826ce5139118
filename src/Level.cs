/*
 * A fixed-size form that estimates how many sorties of each checked map are needed to go from one
 * level to another, at S, A and B rank. Level input, the unit/admiral mode, the flagship/MVP/boss
 * flags and the checked maps are all read from and written back to the static Option class.
 * ExpUpdate stores the needed experience in tb_exp.Tag. ResultUpdate rebuilds one row per checked
 * map, and ResultNumericUpdate divides that stored experience by each map's experience per sortie.
 * Because of this, ExpUpdate must run before either update method. ListViewItemComparer sorts the
 * rows by the clicked column and flips the order on a repeated click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

public class Level : Form
{
    #region フィールド
    private Button[] button_mapselect;
    private CheckBox[] cb_mapselect;
    private CheckBox cb_flagship, cb_mvp, cb_boss;
    private TextBox tb_level_before, tb_level_after, tb_exp;
    private GroupBox gb_mode, gb_mapselect;
    private ListView list_result;
    private RadioButton rb_unit, rb_admiral;
    private ListViewItemComparer listViewItemSorter;
    #endregion

    #region コンストラクタ
    public Level()
    {
        this.Size = new Size(400, 600);
        this.Text = "レベリング計算";
        this.StartPosition = FormStartPosition.Manual;

        this.MaximizeBox = false;
        this.FormBorderStyle = FormBorderStyle.Fixed3D;

        //モード選択
        this.gb_mode = new GroupBox() 
        {
            Location = new Point(10, 75),
            Size = new Size(370, 60),
        };
        
        //海域選択画面
        this.gb_mapselect = new GroupBox()
        {
            Text = "計算する海域を選択",
            Location = new Point(10, 140),
            Size = new Size(370, 130),
        };
        
        //SmallImageList用
        ImageList imgLst = new ImageList();
        // The only image is 1×30 and the image size is set to match, which makes each row 30
        // pixels tall. This leaves room for the two-line ID and name text built in ResultUpdate.
        imgLst.Images.Add(new Bitmap(1, 30));
        //ListView
        this.list_result = new ListView()
        {
            Location = new Point(10, 290),
            Size = new Size(370, 250),
            FullRowSelect = true,
            View = View.Details,
            SmallImageList = imgLst,
            ShowItemToolTips = true,
        };
        this.list_result.SmallImageList.ImageSize = new Size(1, 30);
        
        ColumnHeader ch_mapname = new ColumnHeader() { Text = "MAP（回数）", Width = 130 };
        ColumnHeader ch_resultS = new ColumnHeader() { Text = "S勝利", Width = 70 };
        ColumnHeader ch_resultA = new ColumnHeader() { Text = "A勝利", Width = 70 };
        ColumnHeader ch_resultB = new ColumnHeader() { Text = "B勝利", Width = 70 };

        this.list_result.Columns.AddRange(new ColumnHeader[] { ch_mapname, ch_resultS, ch_resultA, ch_resultB });

        this.listViewItemSorter = new ListViewItemComparer();
        // One mode per column: the map column compares as text, and the three count columns are
        // parsed as numbers so that 10.0 sorts after 9.5.
        listViewItemSorter.ColumnModes = new ListViewItemComparer.ComparerMode[] {
            ListViewItemComparer.ComparerMode.String,
            ListViewItemComparer.ComparerMode.Double,
            ListViewItemComparer.ComparerMode.Double,
            ListViewItemComparer.ComparerMode.Double};
        this.list_result.ListViewItemSorter = listViewItemSorter;
        this.list_result.ColumnClick += list_result_ColumnClick;

        //Lv入力
        this.tb_level_before = new TextBox() {
            Location = new Point(80, 20),
            Width = 100,
            Text = Option.LevelBefore.ToString(),
        };
        // The handler is attached after the initial Text is set, so building the form does not
        // trigger clamping or updates.
        this.tb_level_before.TextChanged += tb_level_before_TextChanged;

        this.tb_level_after = new TextBox()
        {
            Location = new Point(80, 50),
            Width = 100,
            Text = Option.LevelAfter.ToString(),
        };
        this.tb_level_after.TextChanged += tb_level_after_TextChanged;

        this.tb_exp = new TextBox()
        {
            Location = new Point(270, 35),
            Width = 100
        };
        // This must come before the ResultUpdate call below, because ResultNumericUpdate unboxes
        // tb_exp.Tag, which is filled only here.
        ExpUpdate();

        //海域選択
        this.cb_mapselect = new CheckBox[LevelData.Map.Length];
        
        // One checkbox per entry in LevelData.Map. Each reads its initial state from
        // Option.MapChecked at the same index, so that array must be at least as long as the map
        // list.
        for (int i = 0; i < this.cb_mapselect.Length; i++)
        {
            // Four boxes per row: index 5 goes to x = 10 + 60·1 = 70 and y = 20 + 20·1 = 40. Tag
            // keeps the index for cb_mapselect_Click.
            this.cb_mapselect[i] = new CheckBox()
            {
                Text = LevelData.Map[i].ID,
                AutoSize = true,
                Location = new Point(10 + 60 * (i % 4), 20 + 20 * (i / 4)),
                Checked = Option.MapChecked[i],
                Tag = i
            };
            this.cb_mapselect[i].Click += new EventHandler(this.cb_mapselect_Click);
        }
        this.gb_mapselect.Controls.AddRange(this.cb_mapselect);


        this.cb_flagship = new CheckBox()
        {
            Text = "旗艦",
            Location = new Point(40, 35),
            AutoSize = true,
            Checked = Option.LevelCheckBoxSetting[0],
        };
        this.cb_flagship.Click += this.cb_flagship_Click;
        
        this.cb_mvp = new CheckBox()
        {
            Text = "MVP",
            Location = new Point(110, 35),
            AutoSize = true,
            Checked = Option.LevelCheckBoxSetting[1],
        };
        this.cb_mvp.Click += this.cb_mvp_Click;

        this.cb_boss = new CheckBox()
        {
            Text = "ボス戦",
            Location = new Point(220, 35),
            AutoSize = true,
            Checked = Option.LevelCheckBoxSetting[2],
        };
        this.cb_boss.Click += this.cb_boss_Click;
        
        //Lv
        Label lb_level_before = new Label()
        {
            Text = "びふぉあLv",
            AutoSize = true,
            Location = new Point(10, 20),
            Margin = new Padding(0, 2, 0, 0),
        };
        Label lb_level_after = new Label()
        {
            Text = "あふたーLv",
            AutoSize = true,
            Location = new Point(10, 50),
            Margin = new Padding(0, 2, 0, 0),
        };

        Label lb_exp = new Label()
        {
            Text = "必要経験値",
            AutoSize = true,
            Location = new Point(200, 35),
            Margin = new Padding(0, 2, 0, 0),
        };
        
        //結果表示
        ResultUpdate();

        //海域の全選択ボタン
        this.button_mapselect = new Button[(LevelData.Map.Length - 1) / 4 + 1];
        // There is one button per row of four checkboxes, using ceiling division. With the 19 maps
        // in LevelData this is 18/4 + 1 = 5 buttons, labelled 1-X through 5-X.
        for (int i = 0; i < this.button_mapselect.Length; i++)
        {
            this.button_mapselect[i] = new Button()
            {
                Text = (i + 1).ToString() + "-X を全て選択",
                AutoSize = true,
                Location = new Point(270, 15 + 20 * i),
                Tag = i
            };
            this.button_mapselect[i].Click += new EventHandler(this.button_mapselect_Click);
        }
        this.gb_mapselect.Controls.AddRange(this.button_mapselect);

        this.rb_unit = new RadioButton()
        {
            Text = "艦娘経験値",
            AutoSize = true,
            Location = new Point(30, 10),
            Checked = !Option.isAdmiral,
        };
        this.rb_unit.CheckedChanged += this.rb_unit_CheckedChanged;
        this.rb_admiral = new RadioButton()
        {
            Text = "提督経験値",
            AutoSize = true,
            Location = new Point(170, 10),
            Checked = Option.isAdmiral,
        };
        // Sets the same enabled states that the radio handlers set: unit mode uses flagship and
        // MVP, and admiral mode uses boss.
        if (Option.isAdmiral)
        {
            this.cb_flagship.Enabled = false;
            this.cb_mvp.Enabled = false;
        }
        else
        {
            this.cb_boss.Enabled = false;
        }
        // Attached after Checked is assigned, so the initial selection does not run the handler.
        this.rb_admiral.CheckedChanged += this.rb_admiral_CheckedChanged;

        this.gb_mode.Controls.AddRange(new Control[] { rb_unit, rb_admiral, cb_flagship, cb_mvp, cb_boss });

        this.Controls.AddRange(new Control[] { lb_level_before, lb_level_after, lb_exp, tb_level_before, tb_level_after, tb_exp, gb_mode, gb_mapselect, list_result });
    }
    #endregion

    #region イベント関係
    //イベント
    void tb_level_before_TextChanged(object sender, EventArgs e)
    {
        // Unit levels are capped at 99 and admiral levels at 115. Together with MIN, this keeps
        // the index into LevelData.Total within its 115 entries.
        const int MIN = 1;
        int MAX;
        if (this.rb_unit.Checked) MAX = 99;
        else MAX = 115;

        int tmp;
        // Any text that is not an integer, including an empty box, is replaced at once with the
        // last accepted level, so Option is left unchanged.
        if (!int.TryParse(this.tb_level_before.Text, out tmp))
        {
            this.tb_level_before.Text = Option.LevelBefore.ToString();
            return;
        }

        // Clamped into range: typing 150 in unit mode stores 99, and 0 stores 1. The value is then
        // written back so the box shows what Option holds.
        Option.LevelBefore = Math.Min(Math.Max(MIN, tmp), MAX);
        this.tb_level_before.Text = Option.LevelBefore.ToString();
        ExpUpdate();
        ResultNumericUpdate();
    }

    void tb_level_after_TextChanged(object sender, EventArgs e)
    {
        const int MIN = 1;
        int MAX;
        if (this.rb_unit.Checked) MAX = 99;
        else MAX = 115;

        int tmp;
        if (!int.TryParse(this.tb_level_after.Text, out tmp))
        {
            this.tb_level_after.Text = Option.LevelAfter.ToString();
            return;
        }

        // The same clamp as for the before level with min and max swapped; the result is
        // identical.
        Option.LevelAfter = Math.Max(Math.Min(MAX, tmp), MIN);
        this.tb_level_after.Text = Option.LevelAfter.ToString();
        ExpUpdate();
        ResultNumericUpdate();
    }

    /// <summary>
    /// Only the button that becomes checked changes Option and the results. The handler of the
    /// button being cleared still rewrites both boxes from Option.
    /// </summary>
    void rb_unit_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rb_unit.Checked)
        {
            Option.isAdmiral = false;
            // Levels above the unit cap are cut down, for example 110 becomes 99. Writing them
            // into the boxes below lets the TextChanged handlers recompute the experience when the
            // shown text changes.
            Option.LevelBefore = Math.Min(99, Option.LevelBefore);
            Option.LevelAfter = Math.Min(99, Option.LevelAfter);

            this.cb_flagship.Enabled = true;
            this.cb_mvp.Enabled = true;
            this.cb_boss.Enabled = false;

            this.ResultUpdate();
        }

        this.tb_level_before.Text = Option.LevelBefore.ToString();
        this.tb_level_after.Text = Option.LevelAfter.ToString();
    }

    void rb_admiral_CheckedChanged(object sender, EventArgs e)
    {
        if (this.rb_admiral.Checked)
        {
            // Raises the cap to 115 but cannot raise any level, so Math.Min here only guards
            // values that are already in range.
            Option.isAdmiral = true;
            Option.LevelBefore = Math.Min(115, Option.LevelBefore);
            Option.LevelAfter = Math.Min(115, Option.LevelAfter);

            this.cb_boss.Enabled = true;
            this.cb_flagship.Enabled = false;
            this.cb_mvp.Enabled = false;

            this.ResultUpdate();
        }

        this.tb_level_before.Text = Option.LevelBefore.ToString();
        this.tb_level_after.Text = Option.LevelAfter.ToString();
    }

    //旗艦設定
    private void cb_flagship_Click(object sender, EventArgs e)
    {
        // LevelCheckBoxSetting holds flagship at index 0, MVP at index 1 and boss at index 2. Only
        // the numbers change, so the rows are kept.
        Option.LevelCheckBoxSetting[0] = (((sender as CheckBox).Checked));
        ResultNumericUpdate();
    }

    //MVP設定
    private void cb_mvp_Click(object sender, EventArgs e)
    {
        Option.LevelCheckBoxSetting[1] = (((sender as CheckBox).Checked));
        ResultNumericUpdate();
    }

    //ボス設定
    private void cb_boss_Click(object sender, EventArgs e)
    {
        Option.LevelCheckBoxSetting[2] = (((sender as CheckBox).Checked));
        ResultNumericUpdate();
    }

    //海域選択リストのクリック状態を保存
    private void cb_mapselect_Click(object sender, EventArgs e)
    {
        CheckBox lastClicked = sender as CheckBox;
        // Tag was set to the checkbox's index in the constructor, so the same index addresses
        // Option.MapChecked.
        int i = (int)lastClicked.Tag;
        Option.MapChecked[i] = lastClicked.Checked;
        this.ResultUpdate();
    }

    private void button_mapselect_Click(object sender, EventArgs e)
    {
        Button lastClicked = sender as Button;
        int tmp = (int)lastClicked.Tag;
        // Button tmp covers checkboxes tmp·4 through tmp·4+3, clipped to the last box. With 19
        // maps, button 4 covers only 16 to 18.
        int i = tmp * 4, last = Math.Min(tmp * 4 + 3, cb_mapselect.Length - 1); //iがスタート地点，lastがゴール

        int CheckedNum = 0;
        for (int j = i; j <= last; j++)
            if (cb_mapselect[j].Checked) CheckedNum++;

        bool NextChecked;
        // Acts as a toggle: if every box in the group is already checked, the whole group is
        // cleared; otherwise the whole group is checked.
        if (CheckedNum == last - i + 1) NextChecked = false;
        else NextChecked = true;

        for (int j = i; j <= last; j++)
            if (NextChecked)
            {
                cb_mapselect[j].Checked = true;
                // Setting Checked from code does not raise Click, so cb_mapselect_Click does not
                // run and Option is updated here directly.
                Option.MapChecked[j] = true;
            }
            else
            {
                cb_mapselect[j].Checked = false;
                Option.MapChecked[j] = false;
            }

        this.ResultUpdate();
    }

    //列クリックでソートする
    void list_result_ColumnClick(object sender, ColumnClickEventArgs e)
    {
        // Setting the same column again flips between ascending and descending in the Column
        // setter before the list is sorted.
        this.listViewItemSorter.Column = e.Column;
        this.list_result.Sort();
    }
    #endregion

    #region アップデート系
    //LVUP用経験値更新
    private void ExpUpdate()
    {
        // Total is indexed by level − 1. Going from level 1 to level 2 gives Total[1] − Total[0] =
        // 100.
        int before = LevelData.Total[Option.LevelBefore - 1];
        int after = LevelData.Total[Option.LevelAfter - 1];

        int exp = after - before;
        this.tb_exp.Text = exp.ToString();
        // The boxed int kept here is the value ResultNumericUpdate uses; the displayed text is
        // never parsed back.
        this.tb_exp.Tag = exp;
    }

    //結果表示
    private void ResultUpdate()
    {
        this.list_result.SuspendLayout(); //アップデートを始める前に，ListViewの表示を停止する
        // Rows are rebuilt from scratch, in the order of Option.MapChecked, whenever the map
        // selection or the mode changes.
        this.list_result.Items.Clear(); //ListViewのアイテムを初期化

        List<MapBase> ResultMap = new List<MapBase>();
        for (int i = 0; i < Option.MapChecked.Length; i++)
            if (Option.MapChecked[i]) ResultMap.Add(LevelData.Map[i]);

        foreach (MapBase Map in ResultMap)
        {
            // Four texts for the four columns. The three "0" values are placeholders that
            // ResultNumericUpdate overwrites immediately.
            ListViewItem newItem = new ListViewItem(new string[] { Map.ID + "\r\n" + Map.Name, "0", "0", "0" });
            // The MapBase kept in Tag is how ResultNumericUpdate finds the map's experience values
            // for each row.
            newItem.Tag = Map;
            this.list_result.Items.Add(newItem);
        }

        ResultNumericUpdate();
        this.list_result.ResumeLayout();
    }

    //結果の数値を更新する
    private void ResultNumericUpdate()
    {
        foreach (ListViewItem lvi in list_result.Items)
        {
            MapBase Map = lvi.Tag as MapBase;
            // Indices 0 to 2 are cast to BattleRank and written under the S, A and B columns in
            // that order.
            int[] exp = new int[3];
            if (!Option.isAdmiral)
                for (int i = 0; i < exp.Length; i++)
                {
                    // Unit mode depends only on the flagship and MVP flags, and admiral mode only
                    // on the boss flag, matching which checkboxes are enabled.
                    exp[i] = Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], (BattleRank)i);
                }
            else
                for (int i = 0; i < exp.Length; i++)
                {
                    exp[i] = Map.AdmiralExp(Option.LevelCheckBoxSetting[2], (BattleRank)i);
                }

            int needExp = (int)this.tb_exp.Tag;
            double[] MapCount = new double[exp.Length];
            for (int i = 0; i < MapCount.Length; i++)
                MapCount[i] = (double)needExp / exp[i];

            for (int i = 0; i < MapCount.Length; i++)
                lvi.SubItems[i + 1].Text = MapCount[i].ToString("F1");

            // The tooltip lists the per-sortie experience for ranks S to D in both modes, whatever
            // mode is selected.
            lvi.ToolTipText =
                "艦娘\t" + "S:" + Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], BattleRank.S) + "/" +
                "A:" + Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], BattleRank.A) + "/" +
                "B:" + Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], BattleRank.B) + "/" +
                "C:" + Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], BattleRank.C) + "/" +
                "D:" + Map.UnitExp(Option.LevelCheckBoxSetting[0], Option.LevelCheckBoxSetting[1], BattleRank.D) + 
                "\r\n" +
                "提督\t" + "S:" + Map.AdmiralExp(Option.LevelCheckBoxSetting[2], BattleRank.S) + "/" +
                "A:" + Map.AdmiralExp(Option.LevelCheckBoxSetting[2], BattleRank.A) + "/" +
                "B:" + Map.AdmiralExp(Option.LevelCheckBoxSetting[2], BattleRank.B) + "/" +
                "C:" + Map.AdmiralExp(Option.LevelCheckBoxSetting[2], BattleRank.C) + "/" +
                "D:" + Map.AdmiralExp(Option.LevelCheckBoxSetting[2], BattleRank.D);
        }
        // Rows were placed before these counts were written, so they are sorted again.
        this.list_result.Sort();
    }
    #endregion
}

/// <summary>
/// Compares two ListView rows by the text of one column, interpreted according to a comparison
/// mode, and negates the result for descending order.
/// </summary>
public class ListViewItemComparer : System.Collections.IComparer
{
    public enum ComparerMode
    {
        String,
        Integer,
        Double,
        DateTime,
    }

    #region メンバ変数
    private int _column;
    private SortOrder _order;
    private ComparerMode _mode;
    /// <summary>
    /// When set, the per-column modes take priority over _mode for any column they cover.
    /// </summary>
    private ComparerMode[] _columnModes;
    #endregion

    #region ListViewItemComparerクラス｜コンストラクタ
    /// <summary>
    /// This constructor sets no column modes, so the single mode given here applies to every
    /// column.
    /// </summary>
    public ListViewItemComparer(int col, SortOrder ord, ComparerMode cmod)
    {
        _column = col;
        _order = ord;
        _mode = cmod;
    }

    public ListViewItemComparer()
    {
        _column = 0;
        _order = SortOrder.Ascending;
        _mode = ComparerMode.String;
    }
    #endregion

    #region Compareメソッド
    public int Compare(object x, object y)
    {

        //指定された順序が[なし]の場合常に0を返す
        if (_order == SortOrder.None) return 0;

        int result = 0;
        ListViewItem itemx = (ListViewItem)x;
        ListViewItem itemy = (ListViewItem)y;

        //列ごとの比較モードが設定されていればそれを使う
        if (_columnModes != null && _columnModes.Length > _column)
        {
            // This overwrites _mode itself, so after a sort the Mode property reports the mode of
            // the last column compared.
            _mode = _columnModes[_column];
        }

        switch (_mode)
        {
            case ComparerMode.String:
                // String.Compare uses the current culture.
                result = String.Compare(itemx.SubItems[_column].Text, itemy.SubItems[_column].Text);
                break;
            case ComparerMode.Integer:
                result = int.Parse(itemx.SubItems[_column].Text).CompareTo(int.Parse(itemy.SubItems[_column].Text));
                break;
            case ComparerMode.DateTime:
                result = DateTime.Compare(DateTime.Parse(itemx.SubItems[_column].Text), DateTime.Parse(itemy.SubItems[_column].Text));
                break;
            case ComparerMode.Double:
                // Parsed with the current culture, the same culture "F1" used to format the
                // counts, so the formatted text reads back as a number.
                result = double.Parse(itemx.SubItems[_column].Text).CompareTo(double.Parse(itemy.SubItems[_column].Text));
                break;
        }

        // Descending order is produced by negating the ascending result.
        if (_order == SortOrder.Descending) result = 0 - result;

        return result;
    }
    #endregion

    #region ListViewItemComparerクラス｜プロパティ
    //列番号
    public int Column
    {
        get { return _column; }
        // A repeated column toggles the order: clicking column 1 twice goes from Ascending to
        // Descending. A new column keeps the current order, and None stays None.
        set
        {
            //同じ値が入った場合は、Orderを逆（昇降反転）にする
            if(_column == value)
            {
                if(_order == SortOrder.Ascending)
                {
                    _order = SortOrder.Descending;
                }
                else if(_order == SortOrder.Descending)
                {
                    _order = SortOrder.Ascending;
                }
            }
            _column = value;
        }
    }

    //ソート順序
    public SortOrder Order
    {
        get { return _order; }
        set { _order = value; }
    }

    //比較モード
    public ComparerMode Mode
    {
        get { return _mode; }
        set { _mode = value; }
    }

    //比較モードの配列 : 列数に合わせて配列の長さを設定する
    public ComparerMode[] ColumnModes
    {
        // Write-only: the modes are only read inside Compare.
        set { _columnModes = value; }
    }
    #endregion
}
