/*
 * Imports an old-format settings XML file into the current options. The reference button opens a
 * file dialog, asks for confirmation, then streams the file with an XmlReader. Scalar elements are
 * parsed straight into an OptionSerial. List elements raise a flag so that their child elements
 * are collected into temporary lists until the matching end tag, where each list is padded and
 * reshaped into the jagged array shape OptionSerial expects. Ship and airplane names are then
 * checked against ShipData and AirplaneData and replaced by defaults when unknown, and the result
 * is dumped to the log box and handed to Option.Import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

/// <summary>
/// 旧バージョンの設定ファイルを新バージョンで動かせるようにインポートするForm
/// </summary>
public class Converter : Form
{
    private Label lb_oldsetting, lb_dump;
    private TextBox tb_filepath, tb_dump;
    private Button but_ref;

    public Converter()
    {
        // The form is fixed at 300×300 with a Fixed3D border and no maximize box, so the absolute
        // control coordinates below are laid out for that size only.
        Size = new Size(300, 300);
        FormBorderStyle = FormBorderStyle.Fixed3D;
        MinimizeBox = false;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "インポート（試作版）";

        lb_oldsetting = new Label()
        {
            Text = "旧バージョンの設定ファイルをインポート",
            AutoSize = true,
            Location = new Point(10, 10)
        };

        lb_dump = new Label()
        {
            Text = "ログ",
            AutoSize = true,
            Location = new Point(10, 60)
        };

        tb_filepath = new TextBox()
        {
            Text = "",
            Width = 150,
            Location = new Point(30, 30)
        };

        // Read-only multiline log: the import writes the source path here, and after finishing,
        // the OptionSerial dump.
        tb_dump = new TextBox()
        {
            Size = new Size(250, 170),
            Location = new Point(20, 80),
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both
        };

        but_ref = new Button()
        {
            Text = "参照",
            AutoSize = true,
            Location = new Point(200, 30)
        };
        // The reference button runs the whole import; there is no separate run button, so choosing
        // a file and confirming starts the overwrite.
        but_ref.Click += new EventHandler(but_ref_Click);

        Controls.AddRange(new Control[] { lb_oldsetting, tb_filepath, but_ref, lb_dump, tb_dump });
    }

    /// <summary>
    /// 参照ボタン押下時の動作 （インポート処理）
    /// </summary>
    private void but_ref_Click(object sender, EventArgs e)
    {
        #region ファイル読み込み

        // RestoreDirectory puts the process's current directory back after the dialog closes, so
        // relative paths resolve as before; only *.config files are listed.
        var dialog = new OpenFileDialog()
        {
            InitialDirectory = Directory.GetCurrentDirectory(),
            Filter = "XMLファイル(*.config)|*.config",
            Title = "旧バージョンの設定ファイルを選択してください",
            RestoreDirectory = true
        };

        if (dialog.ShowDialog() != DialogResult.OK) return;  // ok押下以外はreturn

        string filename = dialog.FileName;
        string message = "設定ファイルをインポートします\r\nインポートすると現在の設定は上書きされます\r\nよろしいですか？";

        // Nothing has been read yet, so cancelling here leaves the current settings untouched.
        if (MessageBox.Show(message, "確認", MessageBoxButtons.OKCancel) != DialogResult.OK) return;

        // Text is replaced, not appended, so each import starts a fresh log.
        tb_dump.Text = "Reading from " + filename + "...\r\n";

        #endregion

        #region XMLファイル読み込み

        // ser starts from OptionSerial's constructor and is filled field by field; fields absent
        // from the file keep whatever that constructor gave them.
        OptionSerial ser = new OptionSerial();
        // Each flag is true while the reader is inside the list element of the same name: it is
        // set on the start tag and cleared on the end tag. While it is set, every child element
        // with the expected local name is appended to the matching Temp_ list.
        bool Flag_SelectedShips_Type = false, Flag_SelectedShips_Name = false;
        bool Flag_ProfileShipType = false, Flag_ProfileShipName = false, Flag_ProfileName = false, Flag_ProfileProb = false, Flag_ProfileDiv = false,
            Flag_ProfileCVOnly = false, Flag_ProfileAirplane = false, Flag_LevelCheckBoxSetting = false, Flag_MapChecked = false;
        // Temp_ lists collect the flat child values in document order; they are reshaped only when
        // the closing tag is read.
        List<ShipType> Temp_SelectedShipType = new List<ShipType>(), Temp_ProfileShipType = new List<ShipType>();
        List<string> Temp_SelectedShipName = new List<string>(), Temp_ProfileShipName = new List<string>(), Temp_ProfileName = new List<string>(), Temp_ProfileAirplane = new List<string>();
        List<double> Temp_ProfileProb = new List<double>();
        List<int> Temp_ProfileDiv = new List<int>();
        List<bool> Temp_ProfileCVOnly = new List<bool>(), Temp_LevelCheckBox = new List<bool>(), Temp_MapChecked = new List<bool>();

        // XmlReader.Create and Read throw if the file can't be opened or isn't well-formed XML.
        // Nothing in this method catches that, so the handler exits before Option.Import is
        // reached.
        using (XmlReader reader = XmlReader.Create(filename))
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)  // 要素
                {
                    switch (reader.LocalName)  // 要素名は局所名
                    {
                        case "SelectedShips_Type":
                            Flag_SelectedShips_Type = true; break;
                        case "SelectedShips_Name":
                            Flag_SelectedShips_Name = true; break;
                        case "PrimarilyProb":
                            // ReadString returns the element's text. TryParse leaves 0 when it
                            // fails, so an unparseable value such as "abc" is stored as 0.0 rather
                            // than rejected; the int and bool cases below behave the same way,
                            // giving 0 or false.
                            double d1; double.TryParse(reader.ReadString(), out d1); ser.PrimarilyProb = d1; break;
                        case "SecondaryProb":
                            double d2; double.TryParse(reader.ReadString(), out d2); ser.SecondaryProb = d2; break;
                        case "Interval":
                            int i1; int.TryParse(reader.ReadString(), out i1); ser.Interval = i1; break;
                        case "GreatSuccessTimeLimit":
                            int i2; int.TryParse(reader.ReadString(), out i2); ser.GreatSuccessTimeLimit = i2; break;
                        case "ProfileShipType":
                            Flag_ProfileShipType = true; break;
                        case "ProfileShipName":
                            Flag_ProfileShipName = true; break;
                        case "ProfileName":
                            Flag_ProfileName = true;  break;
                        case "ProfileProb":
                            Flag_ProfileProb = true;  break;
                        case "ProfileDiv":
                            Flag_ProfileDiv = true;  break;
                        case "ProfileCVOnly":
                            Flag_ProfileCVOnly = true;  break;
                        case "ProfileAirplane":
                            Flag_ProfileAirplane = true;  break;
                        case "LevelBefore":
                            int i3; int.TryParse(reader.ReadString(), out i3); ser.LevelBefore = i3; break;
                        case "LevelAfter":
                            int i4; int.TryParse(reader.ReadString(), out i4); ser.LevelAfter = i4; break;
                        case "isAdmiral":
                            bool b1; bool.TryParse(reader.ReadString(), out b1); ser.isAdmiral = b1; break;
                        case "LevelCheckBoxSetting":
                            Flag_LevelCheckBoxSetting = true; break;
                        case "MapChecked":
                            // MapChecked is the only list reset on its start tag, so if the
                            // element appears more than once only the last group is kept, while
                            // the other lists keep appending across repeats.
                            Flag_MapChecked = true; Temp_MapChecked = new List<bool>(); break;
                        default:
                            break;
                    }

                    // These checks run after the switch, on the same element. The container's own
                    // start tag never matches the child names, so only its children are collected.
                    // Several lists share child names such as string and boolean, so the flags
                    // decide which list gets a value.
                    if (Flag_SelectedShips_Type)
                    {
                        if (reader.LocalName == "ShipType")
                        {
                            // Old abbreviations are translated by ShipTypeConvert; an unknown name
                            // throws from Enum.Parse and aborts the import.
                            Temp_SelectedShipType.Add(ShipTypeConvert(reader.ReadString()));
                        }
                    }

                    if (Flag_SelectedShips_Name)
                    {
                        if (reader.LocalName == "string")
                        {
                            Temp_SelectedShipName.Add(reader.ReadString());
                        }
                    }

                    if (Flag_ProfileShipType)
                    {
                        if (reader.LocalName == "ShipType")
                        {
                            Temp_ProfileShipType.Add(ShipTypeConvert(reader.ReadString()));
                        }
                    }

                    if (Flag_ProfileShipName)
                    {
                        if (reader.LocalName == "string")
                        {
                            Temp_ProfileShipName.Add(reader.ReadString());
                        }
                    }

                    if (Flag_ProfileName)
                    {
                        if (reader.LocalName == "string")
                        {
                            Temp_ProfileName.Add(reader.ReadString());
                        }
                    }

                    if (Flag_ProfileProb)
                    {
                        if (reader.LocalName == "double")
                        {
                            double d; double.TryParse(reader.ReadString(), out d);
                            Temp_ProfileProb.Add(d);
                        }
                    }

                    if (Flag_ProfileDiv)
                    {
                        if (reader.LocalName == "int")
                        {
                            int i; int.TryParse(reader.ReadString(), out i);
                            Temp_ProfileDiv.Add(i);
                        }
                    }

                    if (Flag_ProfileCVOnly)
                    {
                        if (reader.LocalName == "boolean")
                        {
                            bool b; bool.TryParse(reader.ReadString(), out b);
                            Temp_ProfileCVOnly.Add(b);
                        }
                    }

                    if (Flag_ProfileAirplane)
                    {
                        if (reader.LocalName == "string")
                        {
                            Temp_ProfileAirplane.Add(reader.ReadString());
                        }
                    }

                    if (Flag_LevelCheckBoxSetting)
                    {
                        if (reader.LocalName == "boolean")
                        {
                            bool b; bool.TryParse(reader.ReadString(), out b);
                            Temp_LevelCheckBox.Add(b);
                        }
                    }

                    if (Flag_MapChecked)
                    {
                        if (reader.LocalName == "boolean")
                        {
                            bool b; bool.TryParse(reader.ReadString(), out b);
                            Temp_MapChecked.Add(b);
                        }
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)  // 終了タグ
                {
                    switch (reader.LocalName)
                    {
                        case "SelectedShips_Type":
                            Flag_SelectedShips_Type = false; break;
                        case "SelectedShips_Name":
                            Flag_SelectedShips_Name = false; break;
                        case "ProfileShipType":
                            {
                                Flag_ProfileShipType = false;
                                // Padding to 60 fills a 10×6 grid, and missing slots become
                                // ShipType.None. More than 60 entries would index row 10 and throw
                                // IndexOutOfRangeException.
                                if (Temp_ProfileShipType.Count < 60)
                                {
                                    for (int i = Temp_ProfileShipType.Count; i < 60; i++) Temp_ProfileShipType.Add(ShipType.None);
                                }

                                ShipType[][] type = new ShipType[10][];
                                for (int i = 0; i < type.Length; i++) { type[i] = new ShipType[6]; }
                                for (int i = 0; i < Temp_ProfileShipType.Count; i++)
                                {
                                    // Row-major split: i=13 goes to type[2][1].
                                    type[i / type[0].Length][i % type[0].Length] = Temp_ProfileShipType[i];
                                }
                                ser.ProfileShipType = type;
                                break;
                            }
                        case "ProfileShipName":
                            {
                                Flag_ProfileShipName = false;
                                if (Temp_ProfileShipName.Count < 60)
                                {
                                    // Missing names are padded with "なし", the same placeholder
                                    // used for empty airplane slots below.
                                    for (int i = Temp_ProfileShipName.Count; i < 60; i++) Temp_ProfileShipName.Add("なし");
                                }

                                string[][] name = new string[10][];
                                for (int i = 0; i < name.Length; i++) { name[i] = new string[6]; }
                                for (int i = 0; i < Temp_ProfileShipName.Count; i++)
                                {
                                    name[i / name[0].Length][i % name[0].Length] = Temp_ProfileShipName[i];
                                }
                                ser.ProfileShipName = name;
                                break;
                            }
                        case "ProfileName":
                            // Profile names are copied as read, with no padding to a grid size.
                            Flag_ProfileName = false; ser.ProfileName = Temp_ProfileName.ToArray(); break;
                        case "ProfileProb":
                            {
                                Flag_ProfileProb = false;
                                // The list is padded to 30, but the grid holds 10×4 = 40 cells.
                                // Cells past the data keep double's default 0.0, the same as the
                                // padding; i=9 lands in prob[2][1].
                                if (Temp_ProfileProb.Count < 30)
                                {
                                    for (int i = Temp_ProfileProb.Count; i < 30; i++) Temp_ProfileProb.Add(0.0);
                                }

                                double[][] prob = new double[10][];
                                for (int i = 0; i < prob.Length; i++) { prob[i] = new double[4]; }
                                for (int i = 0; i < Temp_ProfileProb.Count; i++)
                                {
                                    prob[i / prob[0].Length][i % prob[0].Length] = Temp_ProfileProb[i];
                                }
                                ser.ProfileProb = prob;
                                break;
                            }
                        case "ProfileDiv":
                            {
                                Flag_ProfileDiv = false;
                                // Padded to 20 for a 10×2 grid; i=7 lands in div[3][1].
                                if (Temp_ProfileDiv.Count < 20)
                                {
                                    for (int i = Temp_ProfileDiv.Count; i < 20; i++) Temp_ProfileDiv.Add(0);
                                }

                                int[][] div = new int[10][];
                                for (int i = 0; i < div.Length; i++) { div[i] = new int[2]; }
                                for (int i = 0; i < Temp_ProfileDiv.Count; i++)
                                {
                                    div[i / div[0].Length][i % div[0].Length] = Temp_ProfileDiv[i];
                                }
                                ser.ProfileDiv = div;
                                break;
                            }
                        case "ProfileCVOnly":
                            Flag_ProfileCVOnly = false; ser.ProfileCVOnly = Temp_ProfileCVOnly.ToArray(); break;
                        case "ProfileAirplane":
                            {
                                Flag_ProfileAirplane = false;
                                // 240 = 10×6×4 cells, padded with "なし" like the ship names.
                                if (Temp_ProfileAirplane.Count < 240)
                                {
                                    for (int i = Temp_ProfileAirplane.Count; i < 240; i++) Temp_ProfileAirplane.Add("なし");
                                }

                                string[][][] plane = new string[10][][];
                                for (int i = 0; i < plane.Length; i++)
                                {
                                    plane[i] = new string[6][];
                                    for (int j = 0; j < plane[i].Length; j++) plane[i][j] = new string[4];
                                }
                                for (int i = 0; i < Temp_ProfileAirplane.Count; i++)
                                {
                                    // Flat index i splits as [i/24][(i%24)/4][i%4], so i=53 gives
                                    // [2][1][1]. The Console line writes these three indices to
                                    // standard output for every entry.
                                    int m = plane[0].Length, n = plane[0][0].Length;
                                    System.Console.WriteLine("i, j, k = {0}, {1}, {2}", i / (m * n), i % (m * n) / n, i % n);
                                    plane[i / (m * n)][i % (m * n) / n][i % n] = Temp_ProfileAirplane[i];
                                }
                                ser.ProfileAirplane = plane;
                                break;
                            }
                        case "LevelCheckBoxSetting":
                            // Copied without padding, like ProfileCVOnly.
                            Flag_LevelCheckBoxSetting = false; ser.LevelCheckBoxSetting = Temp_LevelCheckBox.ToArray(); break;
                        case "MapChecked":
                            Flag_MapChecked = false; ser.MapChecked = Temp_MapChecked.ToArray(); break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region データ払い出し

        // ShipData.Minimize gives the default ship for each current type, and defaultShips[i] belongs
        // to allshiptype[i].
        ShipType[] allshiptype = ShipTypeExt.GetValues();
        Ship[] defaultShips = new Ship[allshiptype.Length];
        for (int i = 0; i < defaultShips.Length; i++) defaultShips[i] = ShipData.Minimize(allshiptype[i]);
        // Every current ship type appears once, in GetValues order, even types the old file never
        // listed. The type is assigned the same way in both branches; only the source of the name
        // differs.
        ShipType[] newSelectedShipType = new ShipType[allshiptype.Length];
        string[] replace_selected_ships_name = new string[defaultShips.Length];

        for (int i = 0; i < newSelectedShipType.Length; i++)
        {
            // IndexOf finds the first occurrence of this type in the old list, and the name at the
            // same index is taken. The old SelectedShips_Name list must therefore line up
            // one-to-one with SelectedShips_Type; a shorter name list throws
            // ArgumentOutOfRangeException.
            int index = Temp_SelectedShipType.IndexOf(allshiptype[i]);
            if (index != -1)
            {
                newSelectedShipType[i] = allshiptype[i];
                replace_selected_ships_name[i] = Temp_SelectedShipName[index];
            }
            else
            {
                newSelectedShipType[i] = allshiptype[i];
                replace_selected_ships_name[i] = defaultShips[i].Name;
            }
        }

        // This second pass replaces any name that ShipData.Ships does not contain, whether it came
        // from the file or from a default, with the default ship for that type.
        for (int i = 0; i < replace_selected_ships_name.Length; i++)    // デフォルトで埋まらなかった艦
        {
            var dfp = from p in ShipData.Ships where p.Name == replace_selected_ships_name[i] select p;
            if (dfp.Count() == 0)
            {
                replace_selected_ships_name[i] = defaultShips[i].Name;   // 対応表が見つからないならデフォルトを代入
            }
        }

        ser.SelectedShips_Type = newSelectedShipType;
        ser.SelectedShips_Name = replace_selected_ships_name;

        for (int i = 0; i < ser.ProfileShipName.Length; i++)   // 艦船編成パターンがデフォルトで埋まらないことがあったら
        {
            for (int j = 0; j < ser.ProfileShipName[i].Length; j++)
            {
                // Names here line up with ser.ProfileShipType[i][j]. An unknown name is replaced
                // by the default ship of that type, and First throws if defaultShips holds no ship of
                // that type.
                var fp = from p in ShipData.Ships where p.Name == ser.ProfileShipName[i][j] select p;
                if (fp.Count() == 0)  // 対応表が見つからないならデフォルトを代入
                {
                    var fq = from q in defaultShips where q.Type == ser.ProfileShipType[i][j] select q;
                    ser.ProfileShipName[i][j] = fq.First().Name;
                }
            }
        }

        // Airplane names missing from AirplaneData.Airplanes become "なし"; unlike ships, there is
        // no per-type default.
        for (int i = 0; i < ser.ProfileAirplane.Length; i++)   // 航空機のパターンがデフォルトで埋まらないことがあったら
        {
            for (int j = 0; j < ser.ProfileAirplane[i].Length; j++)
            {
                for (int k = 0; k < ser.ProfileAirplane[i][j].Length; k++)
                {
                    var fp = from p in AirplaneData.Airplanes where p.Name == ser.ProfileAirplane[i][j][k] select p;
                    if (fp.Count() == 0)  // 対応表が見つからないならデフォルトを代入
                    {
                        ser.ProfileAirplane[i][j][k] = "なし";
                    }
                }
            }
        }

        #endregion

        #region 結果出力

        string result = ser.Dump();
        tb_dump.Text += "\r\nComplete!! \r\n";
        tb_dump.Text += result;
        // The live settings are replaced only here, after the dump has been appended to the log.
        Option.Import(ser);
        MessageBox.Show("インポートが完了しました\r\nアプリケーションの再起動をすることをおすすめします");
        #endregion
    }

    /// <summary>
    /// 旧バージョンの艦種表記を現在の艦種に変換する
    /// </summary>
    private ShipType ShipTypeConvert(string shiptype)
    {
        // Four old abbreviations are renamed to current members. Any other string must already be
        // a ShipType member name or number: Enum.Parse is case-sensitive here and throws
        // ArgumentException otherwise.
        if (shiptype == "BC") return ShipType.BV;
        if (shiptype == "LC") return ShipType.CL;
        if (shiptype == "HC") return ShipType.CA;
        if (shiptype == "SV") return ShipType.SSV;
        return (ShipType)Enum.Parse(typeof(ShipType), shiptype);
    }
}
