/*
 * Loads expedition data from a Shift_JIS CSV file and computes the expected reward of each
 * expedition. The static constructor of EnseiData parses each row into an Ensei. That constructor
 * sets GreatSuccess from Option.GreatSuccessTimeLimit and builds Fleet from Option.SelectedShips.
 * CalcResource turns an Ensei into an EnseiResult: the flat resources are scaled by daihatsu and
 * great success, fleet consumption is subtracted, and each bonus item gets a binomial
 * ResouceStatics model. CalcPerHour then derives hourly rates and interval-limited rates. Fleet
 * and GreatSuccess are snapshots of Option, so RefreshAllFleet and RefreshAllGreatSuccessFlag must
 * run after those options change and before results are computed again.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// 艦これの遠征に関するデータやめんどくさい演算を扱うためのクラスです。
/// </summary>
public class Ensei
{
    /// <summary>
    /// 海域を名前で取得します。Wikiと同じ形式で取得されます。
    /// </summary>
    public string Sea { get; private set; }

    /// <summary>
    /// 海域を番号で取得します。Wikiと同じ形式で取得されます。
    /// </summary>
    public int Number { get; private set; }

    /// <summary>
    /// 遠征の名前を取得します。Wikiと同じ形式で取得されます。
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// 遠征にかかる時間を取得します。単位は分です。
    /// </summary>
    public int Minute { get; private set; }

    /// <summary>
    /// 遠征の燃料消費割合を取得します。
    /// </summary>
    public int ConsFuel { get; private set; }

    /// <summary>
    /// 遠征の弾薬消費割合を取得します。
    /// </summary>
    public int ConsBullet { get; private set; }

    /// <summary>
    /// 遠征の経験値を取得します。
    /// </summary>
    public int Exp { get; private set; }

    /// <summary>
    /// 遠征の燃料最大獲得量を取得します。
    /// </summary>
    public int Fuel { get; private set; }

    /// <summary>
    /// 遠征の弾薬最大獲得量を取得します。
    /// </summary>
    public int Bullet { get; private set; }

    /// <summary>
    /// 遠征の鋼材最大獲得量を取得します。
    /// </summary>
    public int Steel { get; private set; }

    /// <summary>
    /// 遠征のボーキサイト最大獲得量を取得します。
    /// </summary>
    public int Bauxite { get; private set; }

    /// <summary>
    /// 遠征の修復剤最大獲得量を取得します。
    /// </summary>
    public int Repair { get; private set; }

    /// <summary>
    /// 遠征の高速建造材最大獲得量を取得します。
    /// </summary>
    public int Construct { get; private set; }

    /// <summary>
    /// 遠征の開発資材最大獲得量を取得します。
    /// </summary>
    public int Develop { get; private set; }

    /// <summary>
    /// 遠征での家具箱の最大獲得量を取得します。
    /// </summary>
    public Furniture Furniture { get; private set; }

    /// <summary>
    /// 遠征での最低編成艦構成を取得します。
    /// </summary>
    public int[] ShipNeed { get; private set; }

    /// <summary>
    /// Backing array that RefreshFleet replaces; Fleet returns this same array, so callers see a
    /// new one only after a refresh.
    /// </summary>
    private Ship[] fleet;

    /// <summary>
    /// 編成艦を取得します。
    /// </summary>
    public Ship[] Fleet { get { return this.fleet; } }

    /// <summary>
    /// 遠征大成功時に得られる追加報酬を優先して得るかどうかを取得します。
    /// </summary>
    public EnseiItem Primary { get; private set; }

    /// <summary>
    /// 遠征大成功時に得られる報酬を次に得るかどうかを取得します。
    /// </summary>
    public EnseiItem Secondary { get; private set; }

    /// <summary>
    /// 遠征大成功をするかどうかをセット／取得します。
    /// </summary>
    public bool GreatSuccess { get; set; }

    /// <summary>
    /// 遠征で得られた装備の数が何個目かを取得します。大発が一個目、特大発が二個目、それ以外であれば0が入ります。
    /// </summary>
    public int Daihatsu { get; private set; }

    /// <summary>
    /// 遠征データを初期化します。
    /// </summary>
    public Ensei(string sea, int number, string name, int minute, int consfuel, int consbullet, int exp, int fuel, int bullet, int steel, int bauxite, int repair, int construct, int develop, Furniture furniture, int[] shipneed, EnseiItem primary, EnseiItem secondary)
    {
        this.Sea = sea;
        this.Number = number;
        this.Name = name;
        this.Minute = minute;
        this.ConsFuel = consfuel;
        this.ConsBullet = consbullet;
        this.Exp = exp;
        this.Fuel = fuel;
        this.Bullet = bullet;
        this.Steel = steel;
        this.Bauxite = bauxite;
        this.Repair = repair;
        this.Construct = construct;
        this.Develop = develop;
        this.Furniture = furniture;
        this.ShipNeed = shipneed;
        this.Primary = primary;
        this.Secondary = secondary;

        // The same rule is applied again by EnseiData.RefreshAllGreatSuccessFlag, so the two must
        // stay in step when Option.GreatSuccessTimeLimit changes.
        if (minute >= Option.GreatSuccessTimeLimit)
        {
            this.GreatSuccess = true;
        }
        else
        {
            this.GreatSuccess = false;
        }

        // The fleet is built here, so Option.SelectedShips must already hold an entry for every
        // ship type that ShipNeed asks for.
        this.RefreshFleet();
    }
    /// <summary>
    /// 選択された編成艦でFleetのプロパティを初期化し、それを返します。
    /// </summary>
    public Ship[] RefreshFleet()
    {
        // ShipNeed holds a count per ship-type index, so the fleet size is the sum of all counts.
        var len = 0;
        foreach (var i in this.ShipNeed)
        {
            len += i;
        }
        this.fleet = new Ship[len];
        var tmp = new int[len];
        var index = 0;
        // Expands the counts into one type index per slot; for example, ShipNeed {2,0,1} gives tmp
        // {0,0,2}.
        for (int i = 0; i < this.ShipNeed.Length; i++)
        {
            for (int j = 0; j < this.ShipNeed[i]; j++)
            {
                tmp[index] = i;
                index++;
            }
        }
        for (int i = 0; i < this.fleet.Length; i++)
        {
            // Each slot gets the ship selected for its type, so {0,0,2} gives SelectedShips[0]
            // twice, then SelectedShips[2].
            this.fleet[i] = Option.SelectedShips[tmp[i]];
        }
        return this.fleet;
    }

    /// <summary>
    /// 遠征における資源の合計期待値を算出します。
    /// </summary>
    public EnseiResult CalcResource(int daihatsu)
    {
        // The value is stored so that the result, which keeps a reference to this Ensei through
        // Data, can show the daihatsu count used.
        this.Daihatsu = daihatsu;
        var fuelcons = 0;
        var bulletcons = 0;
        // Consumption is summed over the current fleet, so a stale Fleet gives stale costs until
        // RefreshFleet runs.
        foreach (var i in this.fleet)
        {
            fuelcons += i.CalcFuel(this.ConsFuel);
            bulletcons += i.CalcBullet(this.ConsBullet);
        }
        var r = new EnseiResult();
        {
            // The multiplier is 5% per daihatsu, then ×1.5 on great success; for example, daihatsu
            // 2 gives 1.10, and with great success 1.65.
            var tmp = 1 + 0.05 * daihatsu;
            if (this.GreatSuccess) { tmp *= 1.5; }
            else { tmp *= 1; }
            // The cast truncates toward zero before consumption is subtracted, so Fuel 100 at 1.65
            // gives 165 minus fuelcons; the result can be negative.
            r.Fuel = (int)(tmp * this.Fuel) - fuelcons;
            r.Bullet = (int)(tmp * this.Bullet) - bulletcons;
            r.Steel = (int)(tmp * this.Steel);
            r.Bauxite = (int)(tmp * this.Bauxite);
        }
        
        r.Data = this;
        // Experience only doubles on great success and ignores daihatsu.
        if (this.GreatSuccess) { r.Exp = 2 * this.Exp; }
        else { r.Exp = 1 * this.Exp; }
        // Defaults are zero-valued models, so items named by neither Primary nor Secondary still
        // give non-null stats for CalcPerHour.
        r.Repair = new ResouceStatics();
        r.Construct = new ResouceStatics();
        r.Develop = new ResouceStatics();
        r.Furniture = new ResouceStatics();
        // The primary bonus ranges from 0 to the listed maximum and uses Option.PrimarilyProb.
        switch (this.Primary)
        {
            case EnseiItem.Repair:
                r.Repair = new ResouceStatics(0, this.Repair, true);
                break;
            case EnseiItem.Construct:
                r.Construct = new ResouceStatics(0, this.Construct, true);
                break;
            case EnseiItem.Devfelop:
                r.Develop = new ResouceStatics(0, this.Develop, true);
                break;
            case EnseiItem.Furniture:
                r.Furniture = new ResouceStatics(0, this.Furniture.SumNum(), true);
                break;
        }

        // The secondary bonus starts from a minimum of 1 and uses Option.SecondaryProb. It runs
        // after the primary, so if both name the same item, this model replaces the primary one.
        switch (this.Secondary)
        {
            case EnseiItem.Repair:
                r.Repair = new ResouceStatics(1, this.Repair, false);
                break;
            case EnseiItem.Construct:
                r.Construct = new ResouceStatics(1, this.Construct, false);
                break;
            case EnseiItem.Devfelop:
                r.Develop = new ResouceStatics(1, this.Develop, false);
                break;
            case EnseiItem.Furniture:
                r.Furniture = new ResouceStatics(1, this.Furniture.SumNum(), false);
                break;
        }

        // This converts box counts into coin counts using the multiplier of the first box size
        // that has a nonzero count. Min is left as is.
        r.Furniture.Scale(this.Furniture.CoinRatio);

        // All fields read by CalcPerHour, including Data, are set above, so this call must stay
        // last.
        r.CalcPerHour();

        return r;
    }

    /// <summary>
    /// 遠征名、海域、獲得資源をコンソールに吐きます。
    /// </summary>
    public void Show()
    {
        Console.WriteLine("No,{0} {1}({2})", this.Number, this.Name, this.Sea);
        Console.WriteLine("燃料/弾薬/鋼材/ボーキ = {0}/{1}/{2}/{3}", this.Fuel, this.Bullet, this.Steel, this.Bauxite);
        Console.WriteLine("修復/建造/開発/家具 = {0}/{1}/{2}/{3}", this.Repair, this.Construct, this.Develop, this.Furniture.SumCoin());
    }
}

/// <summary>
/// 時間あたりの獲得資源を扱うクラスです。
/// </summary>
public class PerHour
{
    public double Fuel { get; set; }
    public double Bullet { get; set; }
    public double Steel { get; set; }
    public double Bauxite { get; set; }
    public double Repair { get; set; }
    public double Construct { get; set; }
    public double Develop { get; set; }
    public double FurnitureCoin { get; set; }
}

/// <summary>
/// エンサイリザルトのデータを扱うためのクラスです。
/// </summary>
public class EnseiResult
{
    public int Fuel { get; set; }
    public int Bullet { get; set; }
    public int Steel { get; set; }
    public int Bauxite { get; set; }
    public ResouceStatics Repair { get; set; }
    public ResouceStatics Construct { get; set; }
    public ResouceStatics Develop { get; set; }
    public ResouceStatics Furniture { get; set; }
    public int Exp { get; set; }
    public Ensei Data { get; set; }
    public PerHour PerHour { get; private set; }
    public PerHour EfficiencyPerHour { get; private set; }
    public void CalcPerHour()
    {
        // Converts amounts per run into amounts per hour; for example, a 30-minute expedition
        // gives rate 2. A Minute of 0 gives an infinite rate.
        var rate = 60.0 / this.Data.Minute;
        this.PerHour = new PerHour();
        this.PerHour.Fuel = this.Fuel * rate;
        this.PerHour.Bullet = this.Bullet * rate;
        this.PerHour.Steel = this.Steel * rate;
        this.PerHour.Bauxite = this.Bauxite * rate;
        this.PerHour.Repair = this.Repair.Mean * rate;
        this.PerHour.Construct = this.Construct.Mean * rate;
        this.PerHour.Develop = this.Develop.Mean * rate;
        this.PerHour.FurnitureCoin = this.Furniture.Mean * rate;
        // This factor caps the hourly rate by how much of Option.Interval the expedition fills;
        // for example, 30 minutes with an interval of 60 gives 0.5, and anything at or above the
        // interval gives 1.
        rate = Math.Min(1, (double)this.Data.Minute / Option.Interval);
        this.EfficiencyPerHour = new PerHour();
        this.EfficiencyPerHour.Fuel = this.PerHour.Fuel * rate;
        this.EfficiencyPerHour.Bullet = this.PerHour.Bullet * rate;
        this.EfficiencyPerHour.Steel = this.PerHour.Steel * rate;
        this.EfficiencyPerHour.Bauxite = this.PerHour.Bauxite * rate;
        this.EfficiencyPerHour.Repair = this.PerHour.Repair * rate;
        this.EfficiencyPerHour.Construct = this.PerHour.Construct * rate;
        this.EfficiencyPerHour.Develop = this.PerHour.Develop * rate;
        this.EfficiencyPerHour.FurnitureCoin = this.PerHour.FurnitureCoin * rate;
    }

    /// <summary>
    /// 燃料、弾薬、鋼材、ボーキッ素のそれぞれの獲得割合を文字列に変換し、まとめます。
    /// </summary>
    public string ResourcePerHourToString(int digits)
    {
        // A standard fixed-point format string; for example, digits 2 gives "F2", so 12.345 prints
        // as "12.35".
        var format = "F" + digits;
        return this.PerHour.Fuel.ToString(format) + "/" + this.PerHour.Bullet.ToString(format) + "/" + this.PerHour.Steel.ToString(format) + "/" + this.PerHour.Bauxite.ToString(format);
    }

    /// <summary>
    /// 燃料、弾薬、鋼材、ボーキッ素のそれぞれの効率を文字列に変換し、まとめます。
    /// </summary>
    public string EfficiencyResourcePerHourToString(int digits)
    {
        var format = "F" + digits;
        return this.EfficiencyPerHour.Fuel.ToString(format) + "/" + this.EfficiencyPerHour.Bullet.ToString(format) + "/" + this.EfficiencyPerHour.Steel.ToString(format) + "/" + this.EfficiencyPerHour.Bauxite.ToString(format);
    }
}

/// <summary>
/// バケツ、ネジの獲得期待値を算出するためのクラスです。
/// </summary>
public class ResouceStatics
{
    public int Min { get; private set; }
    public int Max { get; private set; }
    public double Mean { get; private set; }
    public double Sd { get; private set; }
    public double[] Pattern { get; private set; }
    /// <summary>
    /// True selects Option.PrimarilyProb in Calculate, and false selects Option.SecondaryProb.
    /// </summary>
    public bool IsPrimarily { get; private set; }
    public ResouceStatics(int min, int max, bool isprimarily)
    {
        this.Min = min;
        this.Max = max;
        this.IsPrimarily = isprimarily;
        Calculate();
    }
    /// <summary>
    /// A zero-valued model whose Pattern {1} puts all probability on getting nothing.
    /// </summary>
    public ResouceStatics()
    {
        this.Min = 0;
        this.Max = 0;
        this.Mean = 0.0;
        this.Sd = 0.0;
        this.Pattern = new double[] { 1 };
        this.IsPrimarily = false;
    }

    /// <summary>
    /// Mean, Sd, Patternの各プロパティを算出します。
    /// </summary>
    public void Calculate()
    {
        double prob;
        if (this.IsPrimarily) { prob = Option.PrimarilyProb; }
        else { prob = Option.SecondaryProb; }

        // Each of the Max − Min units is treated as won independently with probability prob; for
        // example, Min 1, Max 3 and prob 0.5 give a Mean of 2.
        this.Mean = this.Min + (this.Max - this.Min) * prob;
        // Sd is the binomial one over the Max − Min trials that Pattern describes.
        this.Sd = Math.Sqrt((this.Max - this.Min) * prob * (1 - prob));
        // Pattern[i] is the probability of getting Min + i units, so it has one entry for each
        // count from Min to Max.
        var n = this.Max - this.Min + 1;
        this.Pattern = new double[n];
        for (int i = 0; i < n; i++)
        {
            // The binomial probability mass; for example, with n = 3 the entries are (1−p)²,
            // 2p(1−p) and p², which sum to 1.
            this.Pattern[i] = MyMath.Combination(n - 1, i) * Math.Pow(prob, i) * Math.Pow(1 - prob, n - 1 - i);
        }
    }

    /// <summary>
    /// 獲得資源の上限、および期待値をスケールします。
    /// </summary>
    public void Scale(int scale)
    {
        // Only Max, Mean and Sd are multiplied. Min and Pattern still describe unscaled counts.
        this.Max *= scale;
        this.Mean *= scale;
        // Sd grows by the same multiplier as Mean.
        this.Sd *= scale;
    }
}

/// <summary>
/// 数学的なツールを定義するクラスです。
/// </summary>
public static class MyMath
{
    /// <summary>
    /// nCrを求めます。
    /// </summary>
    public static int Combination(int n, int r)
    {
        // Returns 0 when r exceeds n; when r is 0, both loops are skipped and the result is 1.
        if (r > n) { return 0; }
        long numerator = 1, denominator = 1;
        // Multiplies the top r factors; for example, Combination(4,2) gives numerator 4·3 = 12 and
        // denominator 2·1 = 2, which yields 6.
        for (int i = n; i >= n - r + 1; i--)
        {
            numerator *= i;
        }
        for (int i = r; i >= 1; i--)
        {
            denominator *= i;
        }
        // The division is exact because the product of r consecutive integers is divisible by r!.
        return (int)(numerator / denominator);
    }
}

/// <summary>
/// 全ての遠征に関するデータを格納します。
/// </summary>
public static class EnseiData
{
    private static Ensei[] data;

    /// <summary>
    /// 遠征のデータのみを読み込みます。左手奸、訓練航海などの基本遠征に含まれない遠征も読み込みます。
    /// </summary>
    public static Ensei[] Ensei { get { return data; } }

    /// <summary>
    /// 静的なコンストラクタです。このクラスを呼び出した時点で実行されます。data\遠征データ.csvから遠征決定に必要なデータを読み込みます。
    /// </summary>
    static EnseiData()
    {
        var datalist = new List<Ensei>();
        // Filled from the header row; the data rows use it to map each ship-count column to its
        // ShipType.
        ShipType[] shiptypes = null;
        // The path is relative to the working directory, and a missing file makes this static
        // constructor throw.
        using (var tfp = new TextFieldParser(@"data\\遠征データ.csv", Encoding.GetEncoding("Shift_JIS")))
        {
            tfp.TextFieldType = FieldType.Delimited;
            tfp.SetDelimiters(",");
            // Starts at -1 so that the first ReadFields call counts as row 0, the header.
            var lineno = -1;
            while (!tfp.EndOfData)
            {
                lineno++;
                var line = tfp.ReadFields();
                if (lineno == 0)
                {
                    var tmp = new List<ShipType>();
                    // Columns 17 up to the third-to-last hold ship-type names; the last two
                    // columns are skipped here because they hold the primary and secondary items.
                    for (int i = 17; i < line.Length - 2; i++)
                    {
                        tmp.Add(ShipTypeExt.InverseEnum(line[i]));
                    }
                    shiptypes = tmp.ToArray();
                }
                else
                {
                    // Rows with fewer than 27 fields, a non-numeric number, or any non-numeric
                    // value in columns 3 to 16 are silently dropped.
                    if (line.Length >= 27)
                    {
                        var sea = line[0];
                        int number;
                        if (int.TryParse(line[1], out number))
                        {
                            var name = line[2];
                            int minute, consfuel, consbullet, exp, fuel, bullet, steel, baux, repair, construct, develop, small, middle, large;
                            if (int.TryParse(line[3], out minute) && int.TryParse(line[4], out consfuel) && int.TryParse(line[5], out consbullet) && int.TryParse(line[6], out exp) && int.TryParse(line[7], out fuel) && int.TryParse(line[8], out bullet) && int.TryParse(line[9], out steel) && int.TryParse(line[10], out baux) && int.TryParse(line[11], out repair) && int.TryParse(line[12], out construct) && int.TryParse(line[13], out develop) && int.TryParse(line[14], out small) && int.TryParse(line[15], out middle) && int.TryParse(line[16], out large))
                            {
                                var Furniture = new Furniture(small, middle, large);
                                // The array has one slot per name in ShipType and is indexed by
                                // the enum's integer value, so columns may appear in any order in
                                // the header.
                                var len = Enum.GetNames(typeof(ShipType)).Length;
                                var shipneed = new int[len];
                                bool error = false;
                                for (int i = 17; i < line.Length - 2; i++)
                                {
                                    // A single non-numeric ship count drops the whole row.
                                    if (!int.TryParse(line[i], out shipneed[(int)shiptypes[i - 17]]))
                                    {
                                        error = true;
                                        break;
                                    }
                                }
                                if (!error)
                                {
                                    // Columns 25 and 26 are read by fixed position, while the
                                    // ship-count loop above uses positions relative to the line
                                    // length.
                                    var prisec = new string[] { line[25], line[26] };

                                    var primarysecondary = new EnseiItem[prisec.Length];
                                    for (int i = 0; i < prisec.Length; i++)
                                    {
                                        switch (prisec[i])
                                        {
                                            case "高速修復":
                                                primarysecondary[i] = EnseiItem.Repair;
                                                break;
                                            case "高速建造":
                                                primarysecondary[i] = EnseiItem.Construct;
                                                break;
                                            case "開発資材":
                                                primarysecondary[i] = EnseiItem.Devfelop;
                                                break;
                                            // All three box sizes map to the same item; the size
                                            // is recovered later from Furniture.Type.
                                            case "家具小":
                                                primarysecondary[i] = EnseiItem.Furniture;
                                                break;
                                            case "家具中":
                                                primarysecondary[i] = EnseiItem.Furniture;
                                                break;
                                            case "家具大":
                                                primarysecondary[i] = EnseiItem.Furniture;
                                                break;
                                            case "なし":
                                                primarysecondary[i] = EnseiItem.None;
                                                break;
                                            // An unknown label makes `continue` move on to the
                                            // next column, so that slot keeps default(EnseiItem).
                                            default:
                                                continue;
                                        }
                                    }
                                    datalist.Add(new Ensei(sea, number, name, minute, consfuel, consbullet, exp, fuel, bullet, steel, baux, repair, construct, develop, Furniture, shipneed, primarysecondary[0], primarysecondary[1]));
                                }
                            }
                        }
                    }
                }
            }
        }
        // Only rows that parsed fully are stored, in file order.
        EnseiData.data = datalist.ToArray();
    }

    /// <summary>
    /// 全ての遠征アイテムのShipプロパティを参照し、取得し直します。
    /// </summary>
    public static void RefreshAllFleet()
    {
        // This must be rerun after Option.SelectedShips changes, because each Ensei copies the
        // ship references into its own array.
        foreach (var i in Ensei)
        {
            i.RefreshFleet();
        }
    }
    /// <summary>
    /// 全ての遠征アイテムのGreatSuccessフラグをアップデートします。
    /// </summary>
    public static void RefreshAllGreatSuccessFlag()
    {
        foreach (var i in Ensei)
        {
            // This repeats the rule from the Ensei constructor so that a changed
            // Option.GreatSuccessTimeLimit reaches the already loaded data.
            if (i.Minute >= Option.GreatSuccessTimeLimit)
            {
                i.GreatSuccess = true;
            }
            else
            {
                i.GreatSuccess = false;
            }
        }
    }
}


/// <summary>
/// 高速バケツその他を量産するための家具箱に関するクラスです。
/// <para>詳しくは下記リンクを...。</para>
/// <para>http://wikiwiki.jp/kancolle/?%B2%C6%B6%F5</para>
/// </summary>
public class Furniture
{
    /// <summary>
    /// 家具箱（小）
    /// </summary>
    public FurnitureData Small { get; internal set; }
    /// <summary>
    /// 家具箱（中）
    /// </summary>
    public FurnitureData Middle { get; internal set; }
    /// <summary>
    /// 家具箱（大）
    /// </summary>
    public FurnitureData Large { get; internal set; }

    /// <summary>
    /// 獲得できる家具箱の種類を返します。
    /// </summary>
    public FurnitureBox Type
    {
        get
        {
            // Returns the first size with a nonzero count, checked in the order small, middle,
            // large; when all counts are zero it falls back to Small.
            if (this.Small.Num > 0) { return FurnitureBox.Small; }
            if (this.Middle.Num > 0) { return FurnitureBox.Middle; }
            if (this.Large.Num > 0) { return FurnitureBox.Large; }
            else { return FurnitureBox.Small; }
        }
    }

    /// <summary>
    /// 家具箱獲得個数から家具コインの獲得個数を割り出すための係数を返します。
    /// <para>つまり、"家具箱の獲得個数×この係数が獲得期待値"となります。</para>
    /// </summary>
    public int CoinRatio
    {
        get
        {
            switch (Type)
            {
                case FurnitureBox.Small:
                    // Leading zeros are decimal in C#, so these are 200, 500 and 700; they match
                    // the per-box coin multipliers in FurnitureSmall, FurnitureMiddle and
                    // FurnitureLarge.
                    return 0200;
                case FurnitureBox.Middle:
                    return 0500;
                case FurnitureBox.Large:
                    return 0700;
                default:
                    return 0000;
            }
        }
    }

    /// <summary>
    /// 家具箱の獲得個数上限で初期化します。
    /// </summary>
    /// <param name="small">家具箱（小）獲得個数上限</param>
    /// <param name="middle">家具箱（中）獲得個数上限</param>
    /// <param name="large">家具箱（大）獲得個数上限</param>
    public Furniture(int small, int middle, int large)
    {
        // Each subclass computes Coin from the count once at construction, so Num and Coin stay
        // consistent.
        this.Small = new FurnitureSmall(small);
        this.Middle = new FurnitureMiddle(middle);
        this.Large = new FurnitureLarge(large);
    }
    
    /// <summary>
    /// 獲得できる家具コインの個数の上限を返します。
    /// </summary>
    public int SumCoin()
    {
        // Used by Ensei.Show to display the coin total across all three sizes.
        return this.Small.Coin + this.Middle.Coin + this.Large.Coin;
    }

    /// <summary>
    /// 獲得できる家具箱の最大個数を返します。
    /// </summary>
    public int SumNum()
    {
        // This total is what CalcResource uses as the item maximum before scaling it by CoinRatio.
        return this.Small.Num + this.Middle.Num + this.Large.Num;
    }
}

/// <summary>
/// 家具箱を拡張するクラスです。
/// </summary>
public static class FurnitureBoxExt
{
    /// <summary>
    /// FurnitureBoxを日本語の文字列に変換します。
    /// </summary>
    public static string ToStr(this FurnitureBox e)
    {
        switch (e)
        {
            case FurnitureBox.Small:
                return "家具箱（小）";
            case FurnitureBox.Middle:
                return "家具箱（中）";
            case FurnitureBox.Large:
                return "家具箱（大）";
            default:
                // Values outside the three named sizes fall back to the enum's own name.
                return e.ToString();
        }
    }
}

/// <summary>
/// 家具箱に収納されている家具の個数とそこから生成される家具コインの個数を格納するクラスです。
/// </summary>
public class FurnitureData
{
    /// <summary>
    /// 家具箱に収納されている家具の個数を返します。
    /// </summary>
    public int Num { get; protected set; }
    /// <summary>
    /// 家具箱から生成される家具コインの個数を返します。
    /// </summary>
    public int Coin { get; protected set; }
}

internal class FurnitureSmall : FurnitureData
{
    internal FurnitureSmall(int num)
    {
        this.Num = num;
        // The coins per box match the Small case of Furniture.CoinRatio.
        this.Coin = num * 200;
    }
}

internal class FurnitureMiddle : FurnitureData
{
    internal FurnitureMiddle(int num)
    {
        this.Num = num;
        this.Coin = num * 500;
    }
}

internal class FurnitureLarge : FurnitureData
{
    internal FurnitureLarge(int num)
    {
        this.Num = num;
        this.Coin = num * 700;
    }
}
