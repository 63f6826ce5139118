/*
 * Ranks every expedition by a weighted sum of its hourly efficiency and lists them best first. The
 * constructor loads setting.config from the working directory into Option when it exists and
 * builds the condition and weight inputs. It copies Option's interval and great-success limit into
 * the inputs before hooking their handlers, then computes the list. ResultUpdate recalculates
 * every expedition into items, and ListUpdate redraws items sorted by priority. A weight change
 * only recomputes priorities on the existing items, while the other inputs and the dialogs rerun
 * the whole calculation. Closing the form serialises a fresh OptionSerial to the same file, which
 * is read back on the next start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace EnseiCalc
{
    /// <summary>
    /// メイン画面：遠征ごとの時間あたり資源を計算し、重み付きの優先度で並べて表示します。
    /// </summary>
    public class Form1 : Form
    {
        //設定ファイル（作業ディレクトリ）
        private const string SettingFile = "setting.config";

        #region フィールド
        private MenuStrip menu;
        private NumericUpDown nud_daihatsu, nud_interval, nud_greatsuccess;
        private NumericUpDown[] nud_weight;
        private GroupBox gb_condition, gb_weight;
        private ListView list_ensei;
        /// <summary>
        /// Rebuilt by ResultUpdate and null until its first call at the end of the constructor; the
        /// weight handlers are attached earlier, but each Value is set in its initializer before
        /// the handler exists, so none of them fires early.
        /// </summary>
        private List<SortItem> items;
        #endregion

        #region コンストラクタ
        public Form1()
        {
            this.Size = new Size(1000, 650);
            this.Text = "遠征計算";

            //前回の設定を読み込む
            if (File.Exists(SettingFile))
            {
                using (var stream = File.OpenRead(SettingFile))
                {
                    // If the file names a ship or plane not in the tables, Import throws
                    // InvalidOperationException, as the settings tests show, and the exception
                    // leaves this constructor.
                    Option.Import((OptionSerial)new XmlSerializer(typeof(OptionSerial)).Deserialize(stream));
                }
                // EnseiData holds fleets and great-success flags derived from Option, so both are
                // rebuilt once Import has replaced Option's contents.
                EnseiData.RefreshAllFleet();
                EnseiData.RefreshAllGreatSuccessFlag();
            }

            //メニュー
            this.menu = new MenuStrip();
            this.menu.Items.Add("設定", null, menu_setting_Click);
            this.menu.Items.Add("レベリング計算", null, menu_level_Click);
            this.menu.Items.Add("設定のインポート", null, menu_converter_Click);
            this.menu.Items.Add("制空計算", null, menu_airsup_Click);

            //計算条件
            Label lb_daihatsu = new Label() { Text = "大発の数", AutoSize = true, Location = new Point(10, 25) };
            // Its value only goes to CalcResource; nothing here copies it into Option, so it is
            // not saved and starts at 0 on every run.
            this.nud_daihatsu = new NumericUpDown()
            {
                Location = new Point(110, 22),
                Width = 60,
                Minimum = 0,
                Maximum = 4,
            };
            Label lb_interval = new Label() { Text = "遠征間隔（分）", AutoSize = true, Location = new Point(10, 55) };
            this.nud_interval = new NumericUpDown()
            {
                Location = new Point(110, 52),
                Width = 60,
                Minimum = 0,
                Maximum = 10000,
            };
            Label lb_greatsuccess = new Label() { Text = "大成功（分以上）", AutoSize = true, Location = new Point(10, 85) };
            this.nud_greatsuccess = new NumericUpDown()
            {
                Location = new Point(110, 82),
                Width = 60,
                Minimum = 0,
                Maximum = 10000,
            };
            this.gb_condition = new GroupBox()
            {
                Text = "計算条件",
                Location = new Point(10, 35),
                Size = new Size(190, 115),
            };
            this.gb_condition.Controls.AddRange(new Control[] { lb_daihatsu, nud_daihatsu, lb_interval, nud_interval, lb_greatsuccess, nud_greatsuccess });

            //重み：PerHourの8項目と同じ順
            string[] weightname = { "燃料", "弾薬", "鋼材", "ボーキ", "高速修復", "高速建造", "開発資材", "家具コイン" };
            this.nud_weight = new NumericUpDown[weightname.Length];
            this.gb_weight = new GroupBox()
            {
                Text = "優先度の重み",
                Location = new Point(210, 35),
                Size = new Size(500, 115),
            };
            // Four weights per row: column i % 4, row i / 4, so i = 5 (高速建造) sits at column 1, row
            // 1, with its label at x 130, y 65.
            for (int i = 0; i < this.nud_weight.Length; i++)
            {
                Label lb_weight = new Label()
                {
                    Text = weightname[i],
                    AutoSize = true,
                    Location = new Point(10 + 120 * (i % 4), 25 + 40 * (i / 4)),
                };
                this.nud_weight[i] = new NumericUpDown()
                {
                    Location = new Point(65 + 120 * (i % 4), 22 + 40 * (i / 4)),
                    Width = 50,
                    DecimalPlaces = 1,
                    Minimum = 0,
                    Maximum = 10000,
                    Value = i < 4 ? 1 : 0,
                };
                this.nud_weight[i].ValueChanged += nud_weight_ValueChanged;
                this.gb_weight.Controls.AddRange(new Control[] { lb_weight, nud_weight[i] });
            }

            //結果表示
            this.list_ensei = new ListView()
            {
                Location = new Point(10, 160),
                Size = new Size(965, 440),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                FullRowSelect = true,
                View = View.Details,
            };
            this.list_ensei.Columns.AddRange(new ColumnHeader[] {
                new ColumnHeader() { Text = "No", Width = 40 },
                new ColumnHeader() { Text = "遠征名", Width = 150 },
                new ColumnHeader() { Text = "時間", Width = 50 },
                new ColumnHeader() { Text = "大成功", Width = 50 },
                new ColumnHeader() { Text = "燃/弾/鋼/ボ（時間あたり）", Width = 190 },
                new ColumnHeader() { Text = "燃/弾/鋼/ボ（効率）", Width = 190 },
                new ColumnHeader() { Text = "修復", Width = 60 },
                new ColumnHeader() { Text = "建造", Width = 60 },
                new ColumnHeader() { Text = "開発", Width = 60 },
                new ColumnHeader() { Text = "家具コイン", Width = 80 },
            });

            this.Controls.AddRange(new Control[] { gb_condition, gb_weight, list_ensei, menu });
            this.MainMenuStrip = this.menu;

            // Runs before the three condition handlers are attached, so copying Option into the
            // inputs neither writes back into Option nor refreshes the great-success flags.
            ConditionUpdate();
            this.nud_daihatsu.ValueChanged += nud_daihatsu_ValueChanged;
            this.nud_interval.ValueChanged += nud_interval_ValueChanged;
            this.nud_greatsuccess.ValueChanged += nud_greatsuccess_ValueChanged;

            // The first full calculation, using the values just set in the inputs.
            ResultUpdate();
        }
        #endregion

        #region イベント関係
        private void menu_setting_Click(object sender, EventArgs e)
        {
            using (var setting = new Setting())
            {
                setting.ShowDialog(this);
            }
            // The settings tests show that OK in Setting already updates the expedition fleets, so
            // only the results are recomputed here.
            ResultUpdate();
        }

        //モードレス：自分の右隣に置く
        private void menu_level_Click(object sender, EventArgs e)
        {
            var level = new Level();
            level.Location = new Point(this.Right, this.Top);
            level.Show();
        }

        //インポートはOptionを置き換えるので、編成・大成功・入力欄を取り直す
        private void menu_converter_Click(object sender, EventArgs e)
        {
            using (var converter = new Converter())
            {
                converter.ShowDialog(this);
            }
            // Unlike at construction, ConditionUpdate below runs with the handlers attached: a
            // changed value fires them, copies the same number back into Option and recalculates,
            // so the list may be rebuilt up to three times.
            EnseiData.RefreshAllFleet();
            EnseiData.RefreshAllGreatSuccessFlag();
            ConditionUpdate();
            ResultUpdate();
        }

        private void menu_airsup_Click(object sender, EventArgs e)
        {
            using (var airsup = new AirSupCalc())
            {
                airsup.ShowDialog(this);
            }
        }

        //終了時に設定を保存する
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // File.Create overwrites any earlier file; the OptionSerial is built here at closing,
            // so values other windows put into Option after startup are saved too.
            using (var stream = File.Create(SettingFile))
            {
                new XmlSerializer(typeof(OptionSerial)).Serialize(stream, new OptionSerial());
            }
            base.OnFormClosed(e);
        }

        private void nud_daihatsu_ValueChanged(object sender, EventArgs e)
        {
            ResultUpdate();
        }

        private void nud_interval_ValueChanged(object sender, EventArgs e)
        {
            Option.Interval = (int)this.nud_interval.Value;
            ResultUpdate();
        }

        private void nud_greatsuccess_ValueChanged(object sender, EventArgs e)
        {
            Option.GreatSuccessTimeLimit = (int)this.nud_greatsuccess.Value;
            // The flags depend on the limit: the tests show a 90-minute run is a great success at
            // limit 90 and a 20-minute run at limit 20, so runs at or above the limit qualify.
            EnseiData.RefreshAllGreatSuccessFlag();
            ResultUpdate();
        }

        //重みの変更は並べ替えのみ
        private void nud_weight_ValueChanged(object sender, EventArgs e)
        {
            // Reuses each item's stored efficiency instead of rerunning CalcResource; only the
            // order of the list changes.
            foreach (var item in this.items)
            {
                item.PriorityChange(Priority(item.Efficiency));
            }
            ListUpdate();
        }
        #endregion

        #region アップデート系
        //Optionにある条件を入力欄に反映する
        private void ConditionUpdate()
        {
            // NumericUpDown's Value setter throws ArgumentOutOfRangeException for a stored value
            // outside 0 to 10000.
            this.nud_interval.Value = Option.Interval;
            this.nud_greatsuccess.Value = Option.GreatSuccessTimeLimit;
        }

        //重み付きの優先度
        private double Priority(PerHour p)
        {
            // The order must match weightname, because weight i multiplies value i; with the
            // default weights 警備任務's efficiency of 36/36/80/0 gives a priority of 152.
            double[] value = { p.Fuel, p.Bullet, p.Steel, p.Bauxite, p.Repair, p.Construct, p.Develop, p.FurnitureCoin };
            double sum = 0;
            for (int i = 0; i < value.Length; i++)
            {
                sum += (double)this.nud_weight[i].Value * value[i];
            }
            return sum;
        }

        //全遠征の再計算
        private void ResultUpdate()
        {
            this.items = new List<SortItem>();
            foreach (var ensei in EnseiData.Ensei)
            {
                // The daihatsu count scales the yield; the tests show 2 daihatsu multiply it by 1
                // + 2 × 0.05.
                var result = ensei.CalcResource((int)this.nud_daihatsu.Value);
                this.items.Add(new SortItem(Priority(result.EfficiencyPerHour), result));
            }
            ListUpdate();
        }

        //優先度の高い順に表示
        private void ListUpdate()
        {
            // BeginUpdate and EndUpdate keep the ListView from redrawing while it is cleared and
            // refilled.
            this.list_ensei.BeginUpdate();
            this.list_ensei.Items.Clear();
            // OrderByDescending is a stable sort, so expeditions with equal priority keep their
            // order in EnseiData.Ensei.
            foreach (var item in this.items.OrderByDescending(p => p.Priority))
            {
                var r = item.Result;
                this.list_ensei.Items.Add(new ListViewItem(new string[] {
                    item.Data.Number.ToString(),
                    item.Data.Name,
                    item.Data.Minute.ToString(),
                    item.Data.GreatSuccess ? "○" : "",
                    r.ResourcePerHourToString(1),
                    r.EfficiencyResourcePerHourToString(1),
                    r.PerHour.Repair.ToString("F2"),
                    r.PerHour.Construct.ToString("F2"),
                    r.PerHour.Develop.ToString("F2"),
                    r.PerHour.FurnitureCoin.ToString("F1"),
                }) { Tag = item });
            }
            this.list_ensei.EndUpdate();
        }
        #endregion
    }
}
