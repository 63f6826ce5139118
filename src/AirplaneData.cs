/*
 * Builds a fixed catalogue of aircraft as an array, once, grouped by category. The first slot
 * holds the shared placeholder, and each group starts with a header entry made by the short
 * constructor. Real entries pass stats in constructor order: torpedo, bomb, anti-air,
 * anti-submarine, search, hit. They all get UnitCost 5, while the placeholder and the headers have
 * all-zero stats and UnitCost 0.
 */
using System.Collections.Generic;
using System.Linq;

public static class AirplaneData
{
    #region Data
    /// <summary>
    /// Index 0 is Airplane.Dummy itself, the same object rather than a copy. Only this class can
    /// replace the array reference.
    /// </summary>
    public static Airplane[] Airplanes { get; private set; }
    static AirplaneData()
    {
        // The list initializer is turned into an array with ToArray, so source order is array
        // order and each header sits directly before its group. For example, 流星改 ends up with
        // Torpedo 13, Bomb 0, AntiAir 0, AntiSubmarine 4, Search 2, Hit 0 and UnitCost 5. 彗星一二型甲
        // gets Bomb 10, AntiSubmarine 3 and Search 1.
        Airplanes = new List<Airplane>()
        {
            // 意味なし
            Airplane.Dummy,

            // 艦攻
            new Airplane("■　艦上攻撃機　■", AirplaneType.Attack),
            new Airplane("九七式艦攻", AirplaneType.Attack, 5, 0, 0, 3, 1, 0),
            new Airplane("天山", AirplaneType.Attack, 7, 0, 0, 3, 1, 0),
            new Airplane("流星", AirplaneType.Attack, 10, 0, 0, 4, 1, 0),
            new Airplane("流星改", AirplaneType.Attack, 13, 0, 0, 4, 2, 0),

            // 艦戦
            new Airplane("■　艦上戦闘機　■", AirplaneType.Battle),
            new Airplane("九六式艦戦", AirplaneType.Battle, 0, 0, 2, 0, 0, 0),
            new Airplane("零式艦戦21型", AirplaneType.Battle, 0, 0, 5, 0, 0, 0),
            new Airplane("零式艦戦52型", AirplaneType.Battle, 0, 0, 6, 0, 0, 0),
            new Airplane("紫電改ニ", AirplaneType.Battle, 0, 0, 9, 0, 0, 0),
            new Airplane("烈風", AirplaneType.Battle, 0, 0, 10, 0, 0, 0),
            new Airplane("震竜改", AirplaneType.Battle, 0, 0, 15, 0, 0, 0),

            // 艦爆
            new Airplane("■　艦上爆撃機　■", AirplaneType.Bomb),
            new Airplane("零式艦戦62型(爆戦)", AirplaneType.Bomb, 0, 4, 4, 1, 0, 0),
            new Airplane("九九式艦爆", AirplaneType.Bomb, 0, 5, 0, 1, 0, 0),
            new Airplane("彗星", AirplaneType.Bomb, 0, 8, 0, 3, 0, 0),
            new Airplane("Ju87C改", AirplaneType.Bomb, 0, 9, 0, 2, 0, 1),
            new Airplane("彗星一二型甲", AirplaneType.Bomb, 0, 10, 0, 3, 1, 0),

            // 艦偵
            new Airplane("■　艦上偵察機　■", AirplaneType.Surveillance),
            new Airplane("二式艦上偵察機", AirplaneType.Surveillance, 0, 0, 1, 0, 7, 3),
            new Airplane("彩雲", AirplaneType.Surveillance, 0, 0, 0, 0, 9, 2),

            // 水爆
            new Airplane("■　水上爆撃機　■", AirplaneType.FloatBomb),
            new Airplane("瑞雲", AirplaneType.FloatBomb, 0, 4, 2, 2, 6, 1),
            new Airplane("試製晴嵐", AirplaneType.FloatBomb, 0, 11, 0, 2, 6, 1),

            // 水偵
            new Airplane("■　水上偵察機　■", AirplaneType.FloatSurveillance),
            new Airplane("零式水上偵察機", AirplaneType.FloatSurveillance, 0, 1, 1, 2, 5, 1),
            new Airplane("零式水上観測機", AirplaneType.FloatSurveillance, 0, 1, 2, 1, 6, 2),

            // カ号
            new Airplane("■　オートジャイロ　■", AirplaneType.AutoGyro),
            new Airplane("カ号観測機", AirplaneType.AutoGyro, 0, 0, 0, 9, 0, 1),

            // 対潜哨戒機
            new Airplane("■　対潜哨戒機　■", AirplaneType.PatrolAntiSubmarine),
            new Airplane("三式指揮連絡機(対潜)", AirplaneType.PatrolAntiSubmarine, 0, 0, 0, 7, 1, 2),
        }.ToArray();
    }
    #endregion
}
