/*
 * One line of a statistics list, made from the prefab "EnemyPlayerPanel/StatsLine". The
 * constructor takes the label from a localized array indexed by the numeric value of the
 * statistics type. It formats the value as a number: the average knight level gets three decimals,
 * and every other value is cut to an int and shown with separators.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class AllianceStatisticItem : DynamicControl
{
    private readonly Property<string> _privateLabelTextProperty = new Property<string>();
    private readonly Property<string> _privateCountTextProperty = new Property<string>();
    /// <summary>
    /// Lets the list alternate line backgrounds; the statistics content sets it on every second
    /// row.
    /// </summary>
    private readonly Property<bool> _privateIsLightLineProperty = new Property<bool>();
    
    public AllianceStatisticItem(AllianceStatisticsType type, float value)
        : base("EnemyPlayerPanel/StatsLine")
    {
        LabelText = (string)Language.Alliance_PlayerIn_Statistics_Screen.AllianceStatistics[(int)type];
        
        if (type == AllianceStatisticsType.AverageLevelKnights)
        {
            // A zero average is shown like the other integers, not as "0.000".
            if (value == 0)
            {
                CountText = Helper.FormatNumberWithSeparator((int)value);
            }
            else
            {
                // Example: 12.5 gives "12.500".
                CountText = value.ToString("F3");
            }
        }
        else
        {
            // The cast truncates, so 1234.9 is shown as 1234 with separators.
            CountText = Helper.FormatNumberWithSeparator((int)value);
        }
    }

    public Property<string> LabelTextProperty
    {
        get { return _privateLabelTextProperty; }
    }

    public string LabelText
    {
        get { return LabelTextProperty.GetValue(); }
        set { LabelTextProperty.SetValue(value); }
    }

    public Property<string> CountTextProperty
    {
        get { return _privateCountTextProperty; }
    }

    public string CountText
    {
        get { return CountTextProperty.GetValue(); }
        set { CountTextProperty.SetValue(value); }
    }

    public Property<bool> IsLightLineProperty
    {
        get { return _privateIsLightLineProperty; }
    }

    public bool IsLightLine
    {
        get { return IsLightLineProperty.GetValue(); }
        set { IsLightLineProperty.SetValue(value); }
    }
}
