/*
 * Builds, when the type is first used, the experience table for levels 1 to 115 and the fixed list
 * of maps with their experience values. Next[i] is the experience needed to go from level i to
 * level i+1, and Total[i] is the cumulative experience at level i+1. The Level form subtracts two
 * Total entries to get the experience needed and divides it by a map's per-sortie experience. The
 * map order defines the index shared by the checkboxes and Option.MapChecked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

//LvUP用データ
public static class LevelData
{
    //必要経験値
    public static int[] Next { get; private set; }

    //累積経験値 index+1がLVに対応する配列
    public static int[] Total { get; private set; }

    //海域リスト
    public static MapBase[] Map { get; private set; }

    static LevelData()
    {
        //必要経験値
        Next = new int[115];
        //累積経験値
        Total = new int[115];

        // Level 1 is the start, so it needs no experience and has no cumulative total.
        Next[0] = 0; Total[0] = 0;
        // Steps of 100: Next[1] = 100 (level 2) up to Next[50] = 5000 (level 51). The later loops
        // step by 200, 300, 400 and 500, so Next[51] = 5200.
        for (int i = 2; i <= 51; i++) Next[i - 1] = Next[i - 2] + 100;
        for (int i = 52; i <= 61; i++) Next[i - 1] = Next[i - 2] + 200;
        for (int i = 62; i <= 71; i++) Next[i - 1] = Next[i - 2] + 300;
        for (int i = 72; i <= 81; i++) Next[i - 1] = Next[i - 2] + 400;
        for (int i = 82; i <= 91; i++) Next[i - 1] = Next[i - 2] + 500;
        // Levels 92 to 99 use fixed amounts instead of a step.
        Next[91] = 20000; Next[92] = 22000; Next[93] = 25000; Next[94] = 30000; Next[95] = 40000;
        Next[96] = 60000; Next[97] = 90000; Next[98] = 148500;
        for (int i = 100; i <= 103; i++) Next[i - 1] = 300000;
        // Integer division groups the levels in pairs: 104 and 105 need 400000, 106 and 107 need
        // 500000, and so on up to 900000 for 114 and 115.
        for (int i = 104; i <= 115; i++) Next[i - 1] = 400000 + 100000 * ((i - 104) / 2);

        // A running sum: Total[1] = 100 and Total[2] = 300, so level L's cumulative experience is
        // Total[L − 1].
        for (int i = 1; i < Total.Length; i++) Total[i] = Total[i - 1] + Next[i];

        //海域データ
        Map = new List<MapBase>
        {
            //1-X
            new MapBase("1-1", "鎮守府正面海域", 30, 10, 0),
            new MapBase("1-2", "南西諸島沖", 50, 20, 100),
            new MapBase("1-3", "製油所地帯沿岸", 80, 30, 200),
            new MapBase("1-4", "南西諸島防衛戦", 100, 50, 400),
            
            //2-X
            new MapBase("2-1", "カムラン半島", 120, 60, 600),
            new MapBase("2-2", "バシー島沖", 150, 70, 700),
            new MapBase("2-3", "東部オリョール海", 200, 80, 800),
            new MapBase("2-4", "沖ノ島海域", 300, 100, 1000),
            
            //3-X
            new MapBase("3-1", "モーレイ海哨戒", 310, 110, 1200),
            new MapBase("3-2", "キス島撤退作戦", 320, 120, 1500),
            new MapBase("3-3", "アルフォンシーノ方面進出", 330, 130, 2000),
            new MapBase("3-4", "北方海域艦隊決戦", 350, 150, 3000),

            //4-X
            new MapBase("4-1", "ジャム島攻略作戦", 310, 110, 1300),
            new MapBase("4-2", "カレー洋制圧戦", 320, 120, 1400),
            new MapBase("4-3", "リランカ島空襲", 330, 130, 1500),
            new MapBase("4-4", "カスガダマ沖海戦", 340, 140, 1600),

            //5-X
            new MapBase("5-1", "南方海域進出作戦", 360, 160, 1700),
            new MapBase("5-2", "珊瑚諸島沖海戦", 380, 170, 2000),
            new MapBase("5-3", "第一次サーモン沖海戦", 400, 180, 2300),

        }.ToArray();
    }
    #region Debug用
    /// <summary>
    /// Prints the level, Next and Total for all 115 levels to the console.
    /// </summary>
    public static void Show()
    {
        Console.WriteLine("Level\tNext\tTotal");
        for (int i = 0; i < Next.Length; i++)
            Console.WriteLine("Lv" + (i + 1) + "\t" + Next[i] + "\t" + Total[i]);
    }
    #endregion
}

/// <summary>
/// A map's ID, name, base experience for a ship, and the admiral experience for a normal and a boss
/// battle, with methods that scale these by battle rank.
/// </summary>
public class MapBase
{
    public string ID { get; set; }
    public string Name { get; set; }
    public int Base { get; set; }
    public int Admiral { get; set; }
    public int AdmiralBoss { get; set; }

    public MapBase()
    {
        ID = "";
        Name = "";
    }

    public MapBase(string id, string name, int base_exp, int admiral, int admiral_boss)
    {
        ID = id;
        Name = name;
        Base = base_exp;
        Admiral = admiral;
        AdmiralBoss = admiral_boss;
    }

    ///<summary>戦闘時の艦娘獲得経験値を計算する</summary>
    ///<param name="flagship">旗艦にしている艦娘かどうか</param>
    ///<param name="mvp">MVPをとったかどうか</param>
    ///<param name="rank">戦闘評価（S,A,B,C,D,Eランク）</param>
    public int UnitExp(bool flagship, bool mvp, BattleRank rank)
    {
        // Any rank not listed keeps a multiplier of 0, so the result is 0.
        double rankMag = 0;
        
        switch(rank)
        {
            case BattleRank.S: rankMag = 1.2; break;
            case BattleRank.A: rankMag = 1; break;
            case BattleRank.B: rankMag = 1; break;
            case BattleRank.C: rankMag = 0.8; break;
            case BattleRank.D: rankMag = 0.7; break;
            case BattleRank.E: rankMag = 0.5; break;
        }
        
        //旗艦ならEランク以外で1.5倍
        if (flagship && rank != BattleRank.E) rankMag *= 1.5;
        // MVP doubles after the flagship bonus. For a base of 150 at rank A with MVP: 150·1·2 =
        // 300. Math.Ceiling rounds any fractional result up.
        if (mvp) rankMag *= 2;

        return (int)Math.Ceiling(this.Base * rankMag);
    }

    public int AdmiralExp(bool boss, BattleRank rank)
    {
        double exp1, exp2;
        // Outside a boss battle only S, A and B earn a fraction of Admiral. In a boss battle, S to
        // B also add the full AdmiralBoss and C adds Admiral only. For Admiral 100 and AdmiralBoss
        // 1000, a boss S gives 200 + 1000 = 1200, and a non-boss B gives 50.
        if (!boss)
        {
            exp2 = 0;
            switch (rank)
            {
                case BattleRank.S:
                    exp1 = 1;
                    break;
                case BattleRank.A:
                    exp1 = 0.8;
                    break;
                case BattleRank.B:
                    exp1 = 0.5;
                    break;
                default:
                    exp1 = 0;
                    break;
            }
        }
        else
        {
            switch (rank)
            {
                case BattleRank.S:
                    exp1 = 2;
                    exp2 = 1;
                    break;
                case BattleRank.A:
                    exp1 = 1.5;
                    exp2 = 1;
                    break;
                case BattleRank.B:
                    exp1 = 1.2;
                    exp2 = 1;
                    break;
                case BattleRank.C:
                    exp1 = 1;
                    exp2 = 0;
                    break;
                default:
                    exp1 = 0;
                    exp2 = 0;
                    break;
            }
        }

        double exp = this.Admiral * exp1 + this.AdmiralBoss * exp2;
        // The cast truncates any fractional experience toward zero.
        return (int)exp;
    }
}
