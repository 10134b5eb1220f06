/*
 * Shows an alliance's statistics, using the id stored in the panel Data under "allianceId". The
 * content control subscribes to Statistics and requests the data. Its handler unsubscribes after
 * the first reply and adds one row per statistic, with alternating line shading. The average
 * knight level is computed on the client, and when there are no entries a "statistics absent"
 * message is shown.
 */
using Data;

public class AllianceStatisticsPanel : CaptionPanel
{
    protected override void CreateControls()
    {
        base.CreateControls();

        Caption = Language.Alliance_PlayerIn_Dialog.Statistics;

        int allianceId = Data.Get<int>("allianceId");

        AddChild(new AllianceStatisticsPanelContent(allianceId, true));
    }
}

public class AllianceStatisticsPanelContent : DynamicControl
{
    private readonly int _allianceId;
    private Scroll _scroll;

    /// <summary>
    /// When useBackground is false, base receives null instead of the background prefab name.
    /// </summary>
    public AllianceStatisticsPanelContent(int allianceId, bool useBackground)
        : base(useBackground ? "EmptyControlWithBackground" : null)
    {
        _allianceId = allianceId;
    }

    public override void Clean()
    {
        base.Clean();

        // Removing the handler here also covers the case where no reply arrived before the control
        // was cleaned.
        Core.Server.Alliance.Statistics -= StatisticsHandler;
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        AddChild(new VBorderSpacingControl(16));
        _scroll = AddChild<Scroll>();

        Update();

        Core.Server.Alliance.Statistics += StatisticsHandler;
        Core.Server.Alliance.RequestAllianceStatistics(_allianceId);
    }

    private void StatisticsHandler(AllianceStatisticsData allianceStatistics)
    {
        Core.Server.Alliance.Statistics -= StatisticsHandler;

        var stat = allianceStatistics;
        var index = 0;

        foreach (var statistic in stat.Statistics)
        {
            float value = statistic.Value;

            if (statistic.Key == Braredex.Vikings.Server.API.AllianceStatisticsType.AverageLevelKnights)
            {
                // The average is computed here from total knight experience divided by knight
                // count, e.g. 3000 / 4 = 750. Zero in either value gives 0, which also prevents a
                // division by zero. Both keys must be present whenever AverageLevelKnights is.
                if (stat.Statistics[Braredex.Vikings.Server.API.AllianceStatisticsType.KnightExperience] == 0 ||
                    stat.Statistics[Braredex.Vikings.Server.API.AllianceStatisticsType.KnightsCount] == 0)
                {
                    value = 0;
                }
                else
                {
                    value = stat.Statistics[Braredex.Vikings.Server.API.AllianceStatisticsType.KnightExperience]/
                            stat.Statistics[Braredex.Vikings.Server.API.AllianceStatisticsType.KnightsCount];
                }
            }

            var item = new AllianceStatisticItem(statistic.Key, value)
                {
                    IsLightLine = (index%2) > 0
                };

            _scroll.AddChild(item);

            index++;
        }

        // No rows were added, so the empty scroll is cleaned and the message block fills the
        // height in its place.
        if (index == 0)
        {
            _scroll.Clean();

            var control = AddChild(new MessageBlock(Language.AnotherAlliance_Information_Dialog.StatisticsIsAbsent));
            control.IsFlexibleHeight = true;
        }

        AddChild(new VBorderSpacingControl(16));
        Update();
    }
}
