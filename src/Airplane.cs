/*
 * Holds one aircraft's name, category, six combat stats and unit cost. A shared placeholder,
 * Dummy, supplies the zero stats that every object built with the short constructor copies.
 */
using System;

public class Airplane
{
    public string Name { get; set; }
    public AirplaneType Type { get; set; }
    public int Torpedo { get; set; }
    public int Bomb { get; set; }
    public int AntiAir { get; set; }
    public int AntiSubmarine { get; set; }
    public int Search { get; set; }
    public int Hit { get; set; }
    public int UnitCost { get; set; }

    /// <summary>
    /// Built once by the static constructor. Its name matches the label that ToStringLong and
    /// ToStringShort return for None.
    /// </summary>
    public static Airplane Dummy { get; private set; }

    static Airplane()
    {
        Dummy = new Airplane("なし", AirplaneType.None, 0, 0, 0, 0, 0, 0);
        // Overrides the 5 that the full constructor assigns, so the placeholder costs 0.
        Dummy.UnitCost = 0;
    }

    public Airplane(string name, AirplaneType type, int torpedo, int bomb, int antiair, int antisubmarine, int search, int hit)
    {
        this.Name = name;
        this.Type = type;
        this.Torpedo = torpedo;
        this.Bomb = bomb;
        this.AntiAir = antiair;
        this.AntiSubmarine = antisubmarine;
        this.Search = search;
        this.Hit = hit;
        this.UnitCost = 5;
    }

    /// <summary>
    /// Copies every stat from Dummy, giving zeros and UnitCost 0. This relies on the static
    /// constructor having already assigned Dummy.
    /// </summary>
    public Airplane(string name, AirplaneType type)
    {
        this.Name = name;
        this.Type = type;
        this.Torpedo = Dummy.Torpedo;
        this.Bomb = Dummy.Bomb;
        this.AntiAir = Dummy.AntiAir;
        this.AntiSubmarine = Dummy.AntiSubmarine;
        this.Search = Dummy.Search;
        this.Hit = Dummy.Hit;
        this.UnitCost = Dummy.UnitCost;
    }
}
