/*
 * Loads the enemy table once from a Shift_JIS CSV in the data folder, resolved against the current
 * directory. The load happens in the static constructor, which runs before EnemyData.Enemy is
 * first read. The first row is skipped as a header, and a row is kept only when it has at least
 * five fields and fields 1 to 4 all parse. EnemyShipTypeExt supplies Japanese display names for
 * the types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.VisualBasic.FileIO;

/// <summary>
/// 敵艦種の拡張メソッド
/// </summary>
public static class EnemyShipTypeExt
{
    /// <summary>
    /// Types without a case here make this throw ArgumentException, so a new EnemyShipType member
    /// needs a label added.
    /// </summary>
    public static string ToStringExt(this EnemyShipType e)
    {
        switch (e)
        {
            case EnemyShipType.DD:
                return "駆逐艦";
            case EnemyShipType.CL:
                return "軽巡洋艦";
            case EnemyShipType.CT:
                return "重雷装艦";
            case EnemyShipType.CA:
                return "重巡洋艦";
            case EnemyShipType.CVL:
                return "軽空母";
            case EnemyShipType.BB:
                return "戦艦";
            case EnemyShipType.BV:
                return "航空戦艦";
            case EnemyShipType.CV:
                return "正規空母";
            case EnemyShipType.LSU:
                return "輸送艦";
            case EnemyShipType.SS:
                return "潜水艦";
            case EnemyShipType.Fort:
                return "要塞";
        }
        throw new System.ArgumentException();
    }
}

public class EnemyData
{
    public static Enemy[] Enemy
    {
        get;
        private set;
    }

    /// <summary>
    /// An exception here, such as a missing file, surfaces as TypeInitializationException on the
    /// first use of EnemyData.
    /// </summary>
    static EnemyData()
    {
        // 敵データ
        List<Enemy> set = new List<Enemy>();
        using (TextFieldParser parser = new TextFieldParser(@"data\\敵データ.csv", Encoding.GetEncoding("Shift_JIS")))
        {
            parser.TextFieldType = FieldType.Delimited;
            parser.SetDelimiters(",");

            // Starting at -1 makes the first row index 0, which the empty statement below skips as
            // the header.
            int lineNo = -1;

            while (!parser.EndOfData)
            {
                lineNo++;
                string[] fields = parser.ReadFields();
                if (lineNo == 0) ;
                else if (fields.Length >= 5)
                {
                    string name = fields[0];
                    EnemyShipType eship;
                    int hp, def, sup;

                    // Any parse failure drops the whole row through continue; for example, a
                    // non-numeric HP in field 2 skips that enemy.
                    if (!Enum.TryParse<EnemyShipType>(fields[1], out eship)) continue;
                    if (!int.TryParse(fields[2], out hp)) continue;
                    if (!int.TryParse(fields[3], out def)) continue;
                    if (!int.TryParse(fields[4], out sup)) continue;

                    set.Add(new Enemy(name, eship, hp, def, sup));
                }
            }
        }

        // Array order follows file order, and EnemyFleetEdit builds its entries by index in this
        // same order.
        Enemy = set.ToArray();
    }
}
