/*
 * Row of a competition awards list showing a checkpoint's point threshold and whether the user's
 * opened competition has reached it. CreateControls sets Title and Achieved once and subscribes to
 * CompetitionsManager.UpdatePoints so that Achieved is recomputed when points change. Clean
 * removes that subscription.
 */
using EZData;
using Data;
using UnityEngine;

public class CompetitionAwardsListShortControl : DynamicControl
{
    private readonly CompetitionCheckPoint _checkPoint;
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<bool> _privateAchievedProperty = new Property<bool>();

    public CompetitionAwardsListShortControl()
        : base("Competitions/CompetitionAwardsListShortControl")
    {
    }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<bool> AchievedProperty
    {
        get { return _privateAchievedProperty; }
    }

    public bool Achieved
    {
        get { return AchievedProperty.GetValue(); }
        set { AchievedProperty.SetValue(value); }
    }

    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("childs"); }
    }

    /// <summary>
    /// Height is the measured content under "childs" plus 15; for example, 80.4 rounds to 80 and
    /// gives 95.
    /// </summary>
    public override Point PreferableSize
    {
        get { Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(0, Mathf.RoundToInt(bounds.size.y)+15);
        }
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CompetitionData competitionOpened = Core.Game.User.CompetitionOpened;
        // Without an opened competition or a checkpoint (a system mail's awards have none), Title and
        // Achieved are not set and no points subscription is made.
        if (competitionOpened == null || _checkPoint == null)
        {
            return;
        }

        // For example, a checkpoint value of 500 gives "500 " followed by the localized points
        // word.
        Title = _checkPoint.Value + " " + Language.DailyCompetitions_Dialog.NPoints;
        // Reaching the threshold exactly counts as achieved: value 500 with 500 points gives true,
        // and with 499 points gives false.
        Achieved = _checkPoint.Value <= competitionOpened.Points;

        Core.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    }

    /// <summary>
    /// When no competition is open, Achieved keeps its last value.
    /// </summary>
    private void EventUpdatePointsHandler(CompetitionData competition)
    {
        CompetitionData competitionOpened = Core.Game.User.CompetitionOpened;
        if (competitionOpened == null)
        {
            return;
        }

        Achieved = _checkPoint.Value <= competitionOpened.PointsValue;
    }
}
