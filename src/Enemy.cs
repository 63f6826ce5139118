/// <summary>
/// 敵艦のデータを表現
/// </summary>
public class Enemy
{
    public string Name { get; set; }
    public EnemyShipType Type { get; set; }
    public int HP { get; set; }
    public int Def { get; set; }
    public int Superiority { get; set; }  // 制空補正
    public string ShortName { get; private set; }
    public EnemyStrength Strength {get; private set;}

    public Enemy(string name, EnemyShipType type, int hp, int def, int sup)
    {
        Name = name;
        Type = type;
        HP = hp;
        Def = def;
        Superiority = sup;

        // ShortName abbreviates the rank words for narrow labels: "X elite" becomes "X e", and "X
        // flagship" becomes "X f".
        ShortName = Name.Replace("elite", "e").Replace("flagship", "f");

        // flagship is tested first, so a name containing both words counts as Flagship.
        if (Name.Contains("flagship")) Strength = EnemyStrength.Flagship;
        else if (Name.Contains("elite")) Strength = EnemyStrength.Elite;
        else Strength = EnemyStrength.Normal;
    }
}

/// <summary>
/// Pairs an enemy with how many of it are placed; EnemyFleetEdit.OnClosing creates these only for
/// counts above 0.
/// </summary>
public class EnemyUnit
{    
    public Enemy Type { get; private set; }
    public int Num { get; private set; }

    public EnemyUnit(Enemy type, int num)
    {
        Type = type;
        Num = num;
    }
}
