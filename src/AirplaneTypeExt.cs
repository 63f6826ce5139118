/*
 * Extension methods that turn an AirplaneType into a Japanese label, either full or abbreviated.
 * None yields the same name as the placeholder aircraft.
 */
using System;

public static class AirplaneTypeExt
{
    public static string ToStringLong(this AirplaneType e)
    {
        switch (e)
        {
            case AirplaneType.Battle: return "艦上戦闘機";
            case AirplaneType.Attack: return "艦上攻撃機";
            case AirplaneType.Bomb: return "艦上爆撃機";
            case AirplaneType.Surveillance: return "艦上偵察機";
            case AirplaneType.FloatBomb: return "水上爆撃機";
            case AirplaneType.FloatSurveillance: return "水上偵察機";
            case AirplaneType.AutoGyro: return "オートジャイロ";
            case AirplaneType.PatrolAntiSubmarine: return "対潜哨戒機";
            case AirplaneType.None: return "なし";
            // Any value without a case, such as an integer cast to the enum, throws
            // ArgumentException with no message.
            default: throw new ArgumentException();
        }
    }

    /// <summary>
    /// Has the same cases as ToStringLong, so a new enum member must be added to both switches, or
    /// it throws here.
    /// </summary>
    public static string ToStringShort(this AirplaneType e)
    {
        switch (e)
        {
            case AirplaneType.Battle: return "艦戦";
            case AirplaneType.Attack: return "艦攻";
            case AirplaneType.Bomb: return "艦爆";
            case AirplaneType.Surveillance: return "艦偵";
            case AirplaneType.FloatBomb: return "水爆";
            case AirplaneType.FloatSurveillance: return "水偵";
            case AirplaneType.AutoGyro: return "ジャイロ";
            case AirplaneType.PatrolAntiSubmarine: return "対潜";
            case AirplaneType.None: return "なし";
            default: throw new ArgumentException();
        }
    }
}
