/*
 * Loads the enemy formations for the air-superiority calculation from a CSV file when the type is
 * first used. The first record is a header of enemy type names. Each later record starts with a
 * map name followed by unit counts, one column per header type. Counts are registered through
 * MapAirSup.AddEnemy, and the maps are exposed in file order through Profile.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Microsoft.VisualBasic.FileIO;

/// <summary>
/// 空襲戦力計算用マップデータ
/// </summary>
public static class MapAirSupData
{
    ///<summary>マップとその敵編成のリスト</summary>
    public static MapAirSup[] Profile { get; private set; }

    static MapAirSupData()
    {
        List<MapAirSup> list = new List<MapAirSup>();

        string[] type = null;
        // The path is relative to the working directory, and the file is read as Shift_JIS.
        using (TextFieldParser parse = new TextFieldParser(@"data\\マップデータ.csv", Encoding.GetEncoding("Shift_JIS")))
        {
            parse.TextFieldType = FieldType.Delimited;
            parse.SetDelimiters(@",");
            int record = -1;
            while (!parse.EndOfData)
            {
                record++;
                string[] field = parse.ReadFields();
                if (record == 0)
                {
                    type = field;
                }
                else
                {
                    // Skips a record that has no fields at all.
                    if (field.Length < 1) continue;
                    MapAirSup map = new MapAirSup(field[0]);
                    for (int i = 1; i < field.Length; i++)
                    {
                        int num;
                        // Empty or non-numeric cells are skipped. type[i] is the header name of
                        // the same column.
                        if (int.TryParse(field[i], out num))
                        {
                            map.AddEnemy(type[i], num);
                        }
                    }
                    list.Add(map);
                }
            }
        }

        Profile = list.ToArray();
    }
}
