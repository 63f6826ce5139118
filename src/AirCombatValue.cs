/*
 * Maps each of the four air-superiority states to a display label, a multiplier and a color.
 * AirCombatValue uses the multipliers to turn one enemy air value into a required value per state.
 * States come from Enum.GetValues, which lists them by underlying value, so FullyGet is first and
 * Lost is last. RequiredAirSupValue[i] therefore belongs to Values[i].
 */
using System;
using System.Drawing;

public enum AirSupCondition
{
    FullyGet,
    Superior,
    Inferior,
    Lost
}

public static class AirSupConditionExt
{
    /// <summary>
    /// Read once and cached. Values returns this same array each time, so Conditions and the
    /// constructor's loop share one ordering.
    /// </summary>
    private static AirSupCondition[] enum_value = (AirSupCondition[])Enum.GetValues(typeof(AirSupCondition));
    public static AirSupCondition[] Values
    {
        get { return enum_value; }
    }
    public static string ToStringAirCondition(this AirSupCondition e)
    {
        switch (e)
        {
            case AirSupCondition.FullyGet:
                return "制空権確保";
            case AirSupCondition.Superior:
                return "航空優勢";
            case AirSupCondition.Inferior:
                return "航空劣勢";
            case AirSupCondition.Lost:
                return "制空権喪失";
            default:
                // Reached only for a value outside the four declared states, for example a cast
                // integer.
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// For an enemy value of 90 these give 270, 135, 60 and 30.
    /// </summary>
    public static double AirConditionRatio(this AirSupCondition e)
    {
        switch (e)
        {
            case AirSupCondition.FullyGet:
                return 3.0;
            case AirSupCondition.Superior:
                return 3.0 / 2.0;
            case AirSupCondition.Inferior:
                return 2.0 / 3.0;
            case AirSupCondition.Lost:
                return 3.0 / 9.0;
            default:
                throw new ArgumentException();
        }
    }

    public static Color ToColor(this AirSupCondition e)
    {
        switch (e)
        {
            case AirSupCondition.FullyGet:
                return Color.Blue;
            case AirSupCondition.Superior:
                return Color.Green;
            case AirSupCondition.Inferior:
                return Color.Orange;
            case AirSupCondition.Lost:
                return Color.Red;
            default:
                throw new ArgumentException();
        }
    }
}

public class AirCombatValue
{
    public int EnemyValue { get; set; }
    public int[] RequiredAirSupValue { get; set; }

    public AirSupCondition[] Conditions
    {
        get
        {
            return AirSupConditionExt.Values;
        }
    }

    public AirCombatValue(int enemyvalue)
    {
        EnemyValue = enemyvalue;
        RequiredAirSupValue = new int[AirSupConditionExt.Values.Length];
        for (int i = 0; i < RequiredAirSupValue.Length; i++)
        {
            // The cast truncates toward zero: for 100 the results are 300, 150, 66 (from 66.67)
            // and 33 (from 33.33).
            RequiredAirSupValue[i] = (int)(enemyvalue * AirSupConditionExt.AirConditionRatio(AirSupConditionExt.Values[i]));
        }
    }
}
