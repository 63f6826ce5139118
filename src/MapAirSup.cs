/*
 * Holds a named enemy formation as a list of enemy types with counts, and turns it into
 * air-superiority thresholds. AddEnemy resolves a type name against EnemyData.Enemy.
 * CalcEnemyAirSupValue sums Superiority × count over the list and passes the total to
 * AirCombatValue, which derives one required value per superiority state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class MapAirSup
{
    public List<EnemyUnit> Enemy { get; private set; }
    public string Name { get; private set; }

    public MapAirSup(string name)
    {
        Name = name;
        Enemy = new List<EnemyUnit>();
    }

    public MapAirSup Clone()
    {
        MapAirSup tmp = new MapAirSup(this.Name);
        // The copy gets its own list, so adding units to the clone leaves this map's list
        // unchanged.
        tmp.Enemy.AddRange(this.Enemy);
        return tmp;
    }

    /// <summary>
    /// 空襲戦力計算用・敵編成表示
    /// </summary>
    public void Show()
    {
        Console.WriteLine(this.Name);
        foreach (var e in this.Enemy)
        {
            Console.WriteLine(e.Type.Name + " " + e.Num);
        }
    }

    /// <summary>
    /// 空襲戦力計算用・敵編成登録<br />
    /// 編成の追加に使う
    /// </summary>
    /// <param name="type">艦種</param>
    /// <param name="num">隻数</param>
    public void AddEnemy(string type, int num)
    {
        var query = EnemyData.Enemy.Where(p => p.Name == type);

        // Unknown type names and counts of zero or less are skipped without error. If several
        // types share a name, the first one is used.
        if (query.Count() > 0 && num > 0)
        {
            EnemyUnit unit = new EnemyUnit(query.First(), num);
            this.Enemy.Add(unit);
        }
    }

    /// <summary>
    /// 空襲戦力計算用・敵空襲戦力を計算する
    /// </summary>
    public AirCombatValue CalcEnemyAirSupValue()
    {
        int value = 0;
        foreach (var e in this.Enemy)
        {
            // Two units of Superiority 36 and one unit of 12 give 2·36 + 12 = 84.
            value += e.Type.Superiority * e.Num;
        }

        AirCombatValue air = new AirCombatValue(value);
        return air;
    }
}
