/*
 * Builds a fixed-size settings form for choosing one ship per ship type and two item
 * probabilities. It reads the current values from Option in the constructor and writes them back
 * only in the OK handler. Each combo box keeps, in its Tag, the Ship array listed in the same
 * order as its items, so a SelectedIndex maps straight to a Ship. The two fill buttons ask
 * ShipData for a ship of each type and select the entry with the same hash code. OK saves, calls
 * EnseiData.RefreshAllFleet and closes; Cancel closes without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

public class Setting : Form {
	// 船種
	private Label[] label_shiptype;
	/// <summary>
	/// One combo box per ShipType from GetValues, parallel to label_shiptype, so index i refers to
	/// the same type in both arrays.
	/// </summary>
	private ComboBox[] cb_selectedship;
	private Button but_minimize;
	private Button but_maximize;

	// 出現確率
	private NumericUpDown nud_first;
	private NumericUpDown nud_second;
	private Label label_first;
	private Label label_second;

	// OK・キャンセル
	private Button but_ok;
	private Button but_cancel;

	public Setting() {
		this.Size = new Size(300, 650);
		this.FormBorderStyle = FormBorderStyle.Fixed3D;
		this.MinimizeBox = false;
		this.MaximizeBox = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "遠征計算の設定";

		// 使用する船
		var shiptype = ShipTypeExt.GetValues();
		label_shiptype = new Label[shiptype.Length];
		cb_selectedship = new ComboBox[shiptype.Length];
		for (int i = 0; i < shiptype.Length; ++i) {
			// The query is deferred and reads the shared loop variable i, so both enumerations
			// below must finish inside this iteration. It is also enumerated twice, which gives
			// the same order only while ShipData.Ships is unchanged.
			IEnumerable<Ship> ship_enumerate = ShipData.Ships.Where(p => p.Type == shiptype[i]);

			// Rows are 28 pixels apart starting at y=25, so the fourth type (i=3) sits at y=109.
			label_shiptype[i] = new Label() {
				AutoSize = true,
				Text = shiptype[i].ToStrLong(),
				Location = new Point(20, 25 + 28 * i),
				Margin = new Padding(0, 3, 0, 0)
			};
			cb_selectedship[i] = new ComboBox() {
				Size = new Size(150, 20),
				Margin = new Padding(0),
				Location = new Point(100, 25 + 28 * i)
			};
			int j = 0;
			foreach (var ship in ship_enumerate) {
				cb_selectedship[i].Items.Add(ship.Name + "(" + ship.Fuel + "/" + ship.Bullet + ")");
				// Ships are matched by hash code. If none matches, SelectedIndex stays -1; if
				// several match, the last one wins.
				if (ship.GetHashCode() == Option.SelectedShips[(int)shiptype[i]].GetHashCode()) {
					cb_selectedship[i].SelectedIndex = j;
				}
				++j;
			}
			cb_selectedship[i].Tag = ship_enumerate.ToArray();
		}
		but_minimize = new Button() {
			Text = "最も燃費の良い\r\n型を選択",
			AutoSize = true,
			Location = new Point(30, 415)
		};
		but_minimize.Click += but_minimize_Click;
		but_maximize = new Button() {
			Text = "最も燃費の悪い\r\n型を選択",
			AutoSize = true,
			Location = new Point(150, 415)
		};
		but_maximize.Click += but_maximize_Click;
		var group1 = new GroupBox() {
			Text = "使用する船の設定",
			Size = new Size(270, 450),
			Location = new Point(5, 5)
		};
		{
			for (int i = 0; i < shiptype.Length; ++i) {
				group1.Controls.Add(label_shiptype[i]);
				group1.Controls.Add(cb_selectedship[i]);
			}
			group1.Controls.Add(but_minimize);
			group1.Controls.Add(but_maximize);
		}

		// 確率
		label_first = new Label() {
			Text = "１つ目のアイテムの出現確率（％）",
			AutoSize = true,
			Location = new Point(10, 30),
			Margin = new Padding(0, 3, 0, 0)
		};
		label_second = new Label() {
			Text = "２つ目のアイテムの出現確率（％）",
			AutoSize = true,
			Location = new Point(10, 60),
			Margin = new Padding(0, 3, 0, 0)
		};
		// Option keeps probabilities as fractions, while the box shows whole percents, so 0.25
		// appears as 25 and any finer part is rounded away.
		nud_first = new NumericUpDown() {
			Width = 70,
			Location = new Point(190, 30),
			Minimum = 0,
			Maximum = 100,
			Value = (int)Math.Round(Option.PrimarilyProb * 100),
			Margin = new Padding(0)
		};
		nud_second = new NumericUpDown() {
			Width = 70,
			Location = new Point(190, 60),
			Minimum = 0,
			Maximum = 100,
			Value = (int)Math.Round(Option.SecondaryProb * 100),
			Margin = new Padding(0)
		};
		var group2 = new GroupBox() {
			Text = "確率の設定",
			Location = new Point(5, 470),
			Size = new Size(300, 90)
		};
		{
			group2.Controls.AddRange(new Control[] { label_first, label_second, nud_first, nud_second });
		}

		// ボタン
		but_ok = new Button() {
			Text = "OK",
			AutoSize = true,
			Location = new Point(50, 570)
		};
		but_ok.Click += but_ok_Click;
		but_cancel = new Button() {
			Text = "キャンセル",
			AutoSize = true,
			Location = new Point(175, 570)
		};
		but_cancel.Click += but_cancel_Click;
		
		this.Controls.AddRange(new Control[] { group1, group2, but_ok, but_cancel });
	}
	private void but_minimize_Click(object sender, EventArgs e) {
		for (int i = 0; i < cb_selectedship.Length; ++i) {
			var ship = ShipData.Minimize((ShipType)i);
			var ships = cb_selectedship[i].Tag as Ship[];
			for (int j = 0; j < ships.Length; ++j) {
				// There is no break, so the last matching entry is selected; when none matches,
				// the previous selection stays.
				if (ship.GetHashCode() == ships[j].GetHashCode()) {
					cb_selectedship[i].SelectedIndex = j;
				}
			}
		}
	}
	private void but_maximize_Click(object sender, EventArgs e) {
		for (int i = 0; i < cb_selectedship.Length; ++i) {
			var ship = ShipData.Maximize((ShipType)i);
			var ships = cb_selectedship[i].Tag as Ship[];
			for (int j = 0; j < ships.Length; ++j) {
				if (ship.GetHashCode() == ships[j].GetHashCode()) {
					cb_selectedship[i].SelectedIndex = j;
				}
			}
		}
	}

	private void but_ok_Click(object sender, EventArgs e) {
		// 使用する船の保存
		for (int i = 0; i < cb_selectedship.Length; ++i) {
			var tag = cb_selectedship[i].Tag as Ship[];
			// A combo box with no selection (the saved ship is not listed) keeps the saved ship.
			if (cb_selectedship[i].SelectedIndex != -1) {
				Option.SelectedShips[i] = tag[cb_selectedship[i].SelectedIndex];
			}
		}

		// 確率設定の保存
		Option.PrimarilyProb = (double)(nud_first.Value / 100);
		// Value is decimal, so the division keeps the fraction for both boxes: 25 gives 0.25
		// before the cast to double.
		Option.SecondaryProb = (double)(nud_second.Value / 100);

		// Runs after both Option writes so that the refresh sees the new ships and probabilities.
		EnseiData.RefreshAllFleet();
		this.Close();
	}

	private void but_cancel_Click(object sender, EventArgs e) {
		this.Close();
	}
}
