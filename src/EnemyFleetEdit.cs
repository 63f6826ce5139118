/*
 * Dialog for choosing how many of each enemy to place. It keeps one EnemySelect per
 * EnemyData.Enemy entry, starting at 0, and copies in the counts from the given map data. The type
 * checkboxes set which entries are shown, and every toggle rebuilds the label and number pairs.
 * Each number box writes its value back to enemy through the index kept in its Tag. After closing,
 * the caller reads Overwrite and takes the units from OnClosing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// 敵編成設定
/// </summary>
public class EnemyFleetEdit : Form
{
    #region メンバ変数

    private CheckBox[] cb_type;
    private Label[] lb_name;
    private NumericUpDown[] nud_num;
    private GroupBox gb_shiptype, gb_list;
    private Button but_ok, but_cancel;
    private EnemySelect[] enemy;
    private bool overwrite;   // ok押下時true

    #endregion

    /// <summary>
    /// Per-enemy working copy: Num is the count being edited, and Show tells whether its type's
    /// checkbox is ticked. It lives at the same index as its entry in EnemyData.Enemy.
    /// </summary>
    internal class EnemySelect
    {
        internal int Num { get; set; }
        internal Enemy Enemy { get; set; }
        internal bool Show { get; set; }

        internal EnemySelect(Enemy enemy, int num)
        {
            Num = num;
            this.Enemy = enemy;
            Show = false;
        }
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public EnemyFleetEdit(MapAirSup mapdata)
    {
        Size = new Size(400, 400);
        Text = "敵編成の選択";
        StartPosition = FormStartPosition.CenterParent;
        MaximizeBox = false;
        FormBorderStyle = FormBorderStyle.Fixed3D;
        BackColor = Color.Linen;

        enemy = new EnemySelect[EnemyData.Enemy.Length];
        for (int i = 0; i < enemy.Length; i++)
        {
            enemy[i] = new EnemySelect(EnemyData.Enemy[i], 0);
        }

        // 現在の編成を反映
        foreach (EnemyUnit e in mapdata.Enemy)
        {
            var temp = enemy.Where(p => p.Enemy == e.Type);   // 複数ヒットはあり得ない
            // Enemy has no Equals override, so matching is by reference. Only units holding the
            // same instances as EnemyData.Enemy are found, and others are dropped.
            if (temp.Count() > 0)
            {
                temp.First().Num = e.Num;
            }
        }

        // 艦種選択
        EnemyShipType[] type = { EnemyShipType.CV, EnemyShipType.CVL, EnemyShipType.BB, EnemyShipType.BV, EnemyShipType.Fort };
        // Only these five types get checkboxes, so enemies of other types are never listed. Counts
        // copied from mapdata for those enemies still reach OnClosing.
        cb_type = new CheckBox[type.Length];
        for (int i = 0; i < cb_type.Length; i++)
        {
            cb_type[i] = new CheckBox()
            {
                Text = type[i].ToStringExt(),
                Location = new Point(20 + 100 * (i % 3), 20 + 25 * (i / 3)),
                AutoSize = true,
                Tag = type[i]
            };
            cb_type[i].CheckedChanged += new EventHandler(cb_type_CheckedChanged);
        }

        // ok
        but_ok = new Button()
        {
            Text = "OK",
            Location = new Point(200, 330),
            AutoSize = true,
            BackColor = SystemColors.Control,
        };
        but_ok.Click += new EventHandler(but_ok_Click);

        // cancel
        but_cancel = new Button()
        {
            Text = "キャンセル",
            Location = new Point(300, 330),
            AutoSize = true,
            BackColor = SystemColors.Control,
        };
        but_cancel.Click += new EventHandler(but_cancel_Click);

        // 表示する艦種
        gb_shiptype = new GroupBox()
        {
            Text = "表示する敵艦種",
            Size = new Size(380, 70),
            Location = new Point(10, 10)
        };
        gb_shiptype.Controls.AddRange(cb_type);
        gb_list = new GroupBox()
        {
            Text = "配置する艦の選択",
            Size = new Size(380, 210),
            Location = new Point(10, 100)
        };

        // Checking each box raises CheckedChanged, which marks that type shown and rebuilds the
        // list, so this has to come after gb_list is created.
        foreach (var temp in cb_type) temp.Checked = true;  // これで初期化
        LabelNumericRefresh();

        Controls.AddRange(new Control[] { gb_shiptype, gb_list, but_ok, but_cancel });
    }

    /// <summary>
    /// Read by the caller after the dialog closes. It is true only when OK was pressed; closing
    /// through the title bar leaves it false.
    /// </summary>
    public bool Overwrite
    {
        get { return overwrite; }
    }

    /// <summary>
    /// checkbox押下時の動作（敵タイプの表示制限）
    /// </summary>
    private void cb_type_CheckedChanged(object sender, EventArgs e)
    {
        CheckBox cb = sender as CheckBox;
        // Tag holds the EnemyShipType set when the box was built.
        EnemyShipType type = (EnemyShipType)cb.Tag;
        var forshow = from p in enemy where p.Enemy.Type == type select p;
        foreach (var temp in forshow)
        {
            temp.Show = cb.Checked;
        }
        LabelNumericRefresh();
    }

    /// <summary>
    /// 数値入力時の動作
    /// </summary>
    private void nud_num_ValueChanged(object sender, EventArgs e)
    {
        NumericUpDown nud = sender as NumericUpDown;
        // Tag is the index into enemy, not the on-screen position, so the value lands on the right
        // entry even when hidden entries lie in between.
        int n = (int)nud.Tag;
        enemy[n].Num = (int)nud.Value;
    }

    /// <summary>
    /// OK押下時の動作
    /// </summary>
    private void but_ok_Click(object sender, EventArgs e)
    {
        overwrite = true;
        Close();
    }

    /// <summary>
    /// キャンセル押下時の動作
    /// </summary>
    private void but_cancel_Click(object sender, EventArgs e)
    {
        overwrite = false;
        Close();
    }

    /// <summary>
    /// Label、NumericUpDownの入力ユニットを動的構築する
    /// </summary>
    private void LabelNumericRefresh()
    {
        var showenemy = from p in enemy where p.Show select p;
        // N counts the shown entries, and the loop below walks enemy with k, skipping hidden ones.
        // For Show = [false, true, false, true], it picks k=1 and then k=3.
        int N = showenemy.Count();

        lb_name = new Label[N];
        nud_num = new NumericUpDown[N];
        int k = 0;

        for (int i = 0; i < N; i++)
        {
            EnemySelect p = enemy[k];
            while (!p.Show)
            {
                k++;
                p = enemy[k];
            }

            // Three columns 120px apart with 23px rows, so the fifth shown enemy (i=4) is at (130,
            // 48).
            lb_name[i] = new Label()
            {
                Text = p.Enemy.ShortName,
                AutoSize = true,
                Location = new Point(10 + 120 * (i % 3), 25 + 23 * (i / 3)),
            };

            switch (p.Enemy.Strength)
            {
                case EnemyStrength.Normal:
                    lb_name[i].ForeColor = DefaultForeColor;
                    break;
                case EnemyStrength.Elite:
                    lb_name[i].ForeColor = Color.Blue;
                    break;
                case EnemyStrength.Flagship:
                    lb_name[i].ForeColor = Color.Red;
                    break;
            }

            // Value is set inside the initializer before ValueChanged is attached, so building the
            // row does not write back. A stored Num above 6 makes that assignment throw
            // ArgumentOutOfRangeException.
            nud_num[i] = new NumericUpDown()
            {
                Maximum = 6,
                Minimum = 0,
                Value = p.Num,
                Width = 35,
                Location = new Point(80 + 120 * (i % 3), 25 + 23 * (i / 3)),
                Tag = k
            };
            nud_num[i].ValueChanged += new EventHandler(nud_num_ValueChanged);

            k++;
        }

        // All labels and boxes are replaced on every rebuild, so counts typed earlier survive only
        // through enemy. The old ones are disposed.
        foreach (var c in gb_list.Controls.Cast<Control>().ToArray()) c.Dispose();
        gb_list.Controls.Clear();
        gb_list.Controls.AddRange(lb_name);
        gb_list.Controls.AddRange(nud_num);
    }

    /// <summary>
    /// FormのClosingイベントで処理すべき内容 （敵編成を返却）
    /// </summary>
    public EnemyUnit[] OnClosing()
    {
        // Built from every entry with Num > 0 in EnemyData.Enemy order, including entries whose
        // type is hidden. Overwrite is not checked here, so the caller decides whether to use the
        // result.
        List<EnemyUnit> units = new List<EnemyUnit>();
        var temp = enemy.Where(p => p.Num > 0);
        EnemyUnit unit;

        foreach (var t in temp)  // 個数0の艦は浮遊しない
        {
            unit = new EnemyUnit(t.Enemy, t.Num);
            units.Add(unit);
        }

        return units.ToArray();
    }
}
