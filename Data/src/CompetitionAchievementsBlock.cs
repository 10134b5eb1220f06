/*
 * Shows progress in the currently opened competition: points, three checkpoint markers on a
 * progress bar, the league and, for alliance competitions, a details button. Each shown value is
 * an EZData Property with a plain wrapper property, so UI bindings see changes. CreateControls
 * reads Core.Game.User.CompetitionOpened, fills the texts by competition type, and subscribes to
 * competition manager events and, for alliance competitions, to alliance events. Those handlers
 * refresh points, league or the details button, and Clean unsubscribes all of them.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionAchievementsBlock : DynamicControl
{
  #region properties
  /// <summary>
  /// Competition shown by this block. It stays null until CreateControls finds an opened
  /// competition, and the update-points and opened handlers re-read it from
  /// Core.Game.User.CompetitionOpened.
  /// </summary>
  protected CompetitionData _competitionData;
  private readonly Property<string> _privateCaptionProperty = new Property<string>();
  private readonly Property<string> _privateTextProperty = new Property<string>();
  private readonly Property<string> _privateLeagueTextProperty = new Property<string>();
  private readonly Property<string> _privateLeagueTitleProperty = new Property<string>();
  private readonly Property<int> _privateLeagueTypeProperty = new Property<int>();
  private readonly Property<string> _privateScoresTextProperty = new Property<string>();
  private readonly Property<string> _privateScoresValueProperty = new Property<string>();
  /// <summary>
  /// Fill fractions of the three bar segments, set by UpdatePoints. Segments before the one holding
  /// the current points are set to 1.
  /// </summary>
  private readonly Property<float> _privateScrollValue1Property = new Property<float>();
  private readonly Property<float> _privateScrollValue2Property = new Property<float>();
  private readonly Property<float> _privateScrollValue3Property = new Property<float>();
  /// <summary>
  /// X positions of the three checkpoint markers, fixed by UpdatePoints at 193, 429 and 665, which
  /// is 236 units apart.
  /// </summary>
  private readonly Property<Vector3> _privateCheckPoint1PositionProperty = new Property<Vector3>();
  private readonly Property<Vector3> _privateCheckPoint2PositionProperty = new Property<Vector3>();
  private readonly Property<Vector3> _privateCheckPoint3PositionProperty = new Property<Vector3>();
  private readonly Property<string> _privateCheckPoint1TextProperty = new Property<string>();
  private readonly Property<string> _privateCheckPoint2TextProperty = new Property<string>();
  private readonly Property<string> _privateCheckPoint3TextProperty = new Property<string>();
  /// <summary>
  /// X position of the current-points marker, interpolated along the same 236-unit segments.
  /// </summary>
  private readonly Property<Vector3> _privateCurrentPositionProperty = new Property<Vector3>();
  private readonly Property<bool> _privateDetailsEnableProperty = new Property<bool>();
  private readonly Property<string> _privateDetailsButtonTextProperty = new Property<string>();
  /// <summary>
  /// Set to true only for alliance competitions in CreateControls, and never set back to false
  /// here.
  /// </summary>
  private readonly Property<bool> _privateAllianceTypeProperty = new Property<bool>();

  public Property<string> CaptionProperty
  {
    get
    {
      return _privateCaptionProperty;
    }
  }

  public string Caption
  {
    get
    {
      return CaptionProperty.GetValue();
    }
    set
    {
      CaptionProperty.SetValue(value);
    }
  }

  public Property<string> TextProperty
  {
    get
    {
      return _privateTextProperty;
    }
  }

  public string Text
  {
    get
    {
      return TextProperty.GetValue();
    }
    set
    {
      TextProperty.SetValue(value);
    }
  }

  public Property<string> LeagueTextProperty
  {
    get
    {
      return _privateLeagueTextProperty;
    }
  }

  public string LeagueText
  {
    get
    {
      return LeagueTextProperty.GetValue();
    }
    set
    {
      LeagueTextProperty.SetValue(value);
    }
  }

  public Property<string> LeagueTitleProperty
  {
    get
    {
      return _privateLeagueTitleProperty;
    }
  }

  public string LeagueTitle
  {
    get
    {
      return LeagueTitleProperty.GetValue();
    }
    set
    {
      LeagueTitleProperty.SetValue(value);
    }
  }

  public Property<int> LeagueTypeProperty
  {
    get
    {
      return _privateLeagueTypeProperty;
    }
  }

  public int LeagueType
  {
    get
    {
      return LeagueTypeProperty.GetValue();
    }
    set
    {
      LeagueTypeProperty.SetValue(value);
    }
  }

  public Property<string> ScoresTextProperty
  {
    get
    {
      return _privateScoresTextProperty;
    }
  }

  public string ScoresText
  {
    get
    {
      return ScoresTextProperty.GetValue();
    }
    set
    {
      ScoresTextProperty.SetValue(value);
    }
  }

  public Property<string> ScoresValueProperty
  {
    get
    {
      return _privateScoresValueProperty;
    }
  }

  public string ScoresValue
  {
    get
    {
      return ScoresValueProperty.GetValue();
    }
    set
    {
      ScoresValueProperty.SetValue(value);
    }
  }

  public Property<float> ScrollValue1Property
  {
    get
    {
      return _privateScrollValue1Property;
    }
  }

  public float ScrollValue1
  {
    get
    {
      return ScrollValue1Property.GetValue();
    }
    set
    {
      ScrollValue1Property.SetValue(value);
    }
  }

  public Property<float> ScrollValue2Property
  {
    get
    {
      return _privateScrollValue2Property;
    }
  }

  public float ScrollValue2
  {
    get
    {
      return ScrollValue2Property.GetValue();
    }
    set
    {
      ScrollValue2Property.SetValue(value);
    }
  }

  public Property<float> ScrollValue3Property
  {
    get
    {
      return _privateScrollValue3Property;
    }
  }

  public float ScrollValue3
  {
    get
    {
      return ScrollValue3Property.GetValue();
    }
    set
    {
      ScrollValue3Property.SetValue(value);
    }
  }

  public Property<Vector3> CheckPoint1PositionProperty
  {
    get
    {
      return _privateCheckPoint1PositionProperty;
    }
  }

  public Vector3 CheckPoint1Position
  {
    get
    {
      return CheckPoint1PositionProperty.GetValue();
    }
    set
    {
      CheckPoint1PositionProperty.SetValue(value);
    }
  }

  public Property<Vector3> CheckPoint2PositionProperty
  {
    get
    {
      return _privateCheckPoint2PositionProperty;
    }
  }

  public Vector3 CheckPoint2Position
  {
    get
    {
      return CheckPoint2PositionProperty.GetValue();
    }
    set
    {
      CheckPoint2PositionProperty.SetValue(value);
    }
  }

  public Property<Vector3> CheckPoint3PositionProperty
  {
    get
    {
      return _privateCheckPoint3PositionProperty;
    }
  }

  public Vector3 CheckPoint3Position
  {
    get
    {
      return CheckPoint3PositionProperty.GetValue();
    }
    set
    {
      CheckPoint3PositionProperty.SetValue(value);
    }
  }

  public Property<string> CheckPoint1TextProperty
  {
    get
    {
      return _privateCheckPoint1TextProperty;
    }
  }

  public string CheckPoint1Text
  {
    get
    {
      return CheckPoint1TextProperty.GetValue();
    }
    set
    {
      CheckPoint1TextProperty.SetValue(value);
    }
  }

  public Property<string> CheckPoint2TextProperty
  {
    get
    {
      return _privateCheckPoint2TextProperty;
    }
  }

  public string CheckPoint2Text
  {
    get
    {
      return CheckPoint2TextProperty.GetValue();
    }
    set
    {
      CheckPoint2TextProperty.SetValue(value);
    }
  }

  public Property<string> CheckPoint3TextProperty
  {
    get
    {
      return _privateCheckPoint3TextProperty;
    }
  }

  public string CheckPoint3Text
  {
    get
    {
      return CheckPoint3TextProperty.GetValue();
    }
    set
    {
      CheckPoint3TextProperty.SetValue(value);
    }
  }

  public Property<Vector3> CurrentPositionProperty
  {
    get
    {
      return _privateCurrentPositionProperty;
    }
  }

  public Vector3 CurrentPosition
  {
    get
    {
      return CurrentPositionProperty.GetValue();
    }
    set
    {
      CurrentPositionProperty.SetValue(value);
    }
  }

  public Property<bool> DetailsEnableProperty
  {
    get
    {
      return _privateDetailsEnableProperty;
    }
  }

  public bool DetailsEnable
  {
    get
    {
      return DetailsEnableProperty.GetValue();
    }
    set
    {
      DetailsEnableProperty.SetValue(value);
    }
  }

  public Property<string> DetailsButtonTextProperty
  {
    get
    {
      return _privateDetailsButtonTextProperty;
    }
  }

  public string DetailsButtonText
  {
    get
    {
      return DetailsButtonTextProperty.GetValue();
    }
    set
    {
      DetailsButtonTextProperty.SetValue(value);
    }
  }

  public Property<bool> AllianceTypeProperty
  {
    get
    {
      return _privateAllianceTypeProperty;
    }
  }

  public bool AllianceType
  {
    get
    {
      return AllianceTypeProperty.GetValue();
    }
    set
    {
      AllianceTypeProperty.SetValue(value);
    }
  }

  /// <summary>
  /// Opens the alliance members panel for this competition's timer. It does nothing if no
  /// competition is loaded or the user has no alliance.
  /// </summary>
  public void DetailsButtonClick()
  {
    if (_competitionData == null || Core.Game.User.Alliance == null)
    {
      return;
    }
    var data = new PanelData();
    data.Set("timerId", _competitionData.TimerId);
    PanelManager.Instance.OpenPanel(typeof(CompetitionAllianceMembersPanel), data);
  }

  #endregion
  /// <summary>
  /// A null prefab falls back to the default achievements-block prefab path.
  /// </summary>
  public CompetitionAchievementsBlock(string prefab = null)
    : base(prefab ?? "Competitions/CompetitionAchievementsBlock")
  {
  }

  /// <summary>
  /// Fixed layout size of 768 by 321.
  /// </summary>
  public override Point PreferableSize
  {
    get { return new Point(768, 321); }
  }

  public override void Clean()
  {
    base.Clean();

    Core.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
    Core.Game.CompetitionsManager.Opened -= EventOpenedHandler;
    Core.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
    Core.Server.Alliance.AllianceAdded -= AllianceAddedHandler;
    Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    // If no competition is opened, or the user's entry for its TimerId is null, the method returns
    // before any event subscription. The block then keeps its empty values and receives no later
    // updates.
    _competitionData = Core.Game.User.CompetitionOpened;
    if (_competitionData == null)
    {
      return;
    }
    var competitionData = Core.Game.User.Competitions[_competitionData.TimerId];
    if (competitionData == null)
    {
      return;
    }

    // Shows whichever of Points and PointsValue is larger. For example, Points 120 and PointsValue
    // 150 displays 150.
    var points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue;
    UpdatePoints(points);
    UpdateView();

    // Types other than Personal and Alliance leave the caption and texts unset, but the
    // competition events below are still subscribed.
    switch (competitionData.CompetitionsType)
    {
      case CompetitionsType.Personal:
        Caption = Language.DailyCompetitions_Dialog.Achievements;
        Text =
          Language.DailyCompetitions_Dialog
                  .EarnPointsByCompletingFollowingTasksDependingOnNumberOfCompletedTasksAndAsResultScoredPointsWillChangeSizeOfRewardYouGetAfterCompletionOfCompetition;
        ScoresText = Language.DailyCompetitions_Dialog.Points + ":";
        break;
      case CompetitionsType.Alliance:
        AllianceType = true;
        Caption = Language.DailyCompetitions_Dialog.ClanAchievements;
        Text =
          Language.DailyCompetitions_Dialog
                  .EarnPointsByCompletingQuestsSizeOfAwardsWillDependOnTotalPointsEarnedByAllParticipantsOfYourClanInCourseOfTheCompetition;
        ScoresText = Language.DailyCompetitions_Dialog.ClanPoints + ":";
        // The details button is enabled only when the user has an alliance and the status is
        // Active or Started. UpdateAllianceView recomputes this when alliance membership changes.
        DetailsEnable = Core.Game.User.Alliance != null && (competitionData.CompetitionStatus == CompetitionStatus.Active || competitionData.CompetitionStatus == CompetitionStatus.Started);
        DetailsButtonText = Language.Common.Information;
        // Alliance membership events are subscribed only for alliance competitions.
        Core.Server.Alliance.AllianceAdded += AllianceAddedHandler;
        Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
        break;
    }

    Core.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
    Core.Game.CompetitionsManager.Opened += EventOpenedHandler;
    Core.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
  }

  /// <summary>
  /// Formats the total, then maps the points onto a three-segment bar. Checkpoints are read
  /// whenever CheckPoints has any entry; with none, only the score text changes. Update() is called
  /// after all properties are set.
  /// </summary>
  private void UpdatePoints(float points)
  {
    ScoresValue = Helper.FormatNumberWithSeparator(points);

    if (_competitionData.CheckPoints.Count > 0)
    {
      // Checkpoints are read at indexes 1, 2 and 3.
      var checkPoint1 = _competitionData.CheckPoints[1].Value;
      var checkPoint2 = _competitionData.CheckPoints[2].Value;
      var checkPoint3 = _competitionData.CheckPoints[3].Value;
      CheckPoint1Text = Helper.FormatNumberWithSeparator(checkPoint1);
      CheckPoint2Text = Helper.FormatNumberWithSeparator(checkPoint2);
      CheckPoint3Text = Helper.FormatNumberWithSeparator(checkPoint3);
      CheckPoint1Position = new Vector3(193, 0, 0);
      CheckPoint2Position = new Vector3(429, 0, 0);
      CheckPoint3Position = new Vector3(665, 0, 0);
      // Points above the last checkpoint are clamped, so the bar and marker stop at the third
      // checkpoint.
      if (points > checkPoint3)
      {
        points = checkPoint3;
      }
      // Worked example with checkpoints 100, 300 and 600 and 450 points: 450 is above 300, so
      // segments 1 and 2 are full. ScrollValue3 = (450-300)/(600-300) = 0.5, and the marker x =
      // 429 + 236*150/300 = 547.
      if (points <= checkPoint1)
      {
        ScrollValue1 = points / checkPoint1;
        // First segment: with 50 of 100 points, the fill is 0.5 and x = 236*50/100 - 39 = 79. At 0
        // points, x is -39.
        CurrentPosition = new Vector3(((236 * points) / checkPoint1) - 39, 0, 0);
      }
      else if (points <= checkPoint2)
      {
        ScrollValue1 = 1;
        ScrollValue2 = (points - checkPoint1) / (checkPoint2 - checkPoint1);
        // The second segment starts from the first marker's x (193) and spans 236 units. With
        // checkpoints 100 and 300 and 200 points, the fill is 0.5 and x = 193 + 118 = 311.
        CurrentPosition = new Vector3(CheckPoint1Position.x + ((236 * (points - checkPoint1)) / (checkPoint2 - checkPoint1)), 0, 0);
      }
      else
      {
        ScrollValue1 = 1;
        ScrollValue2 = 1;
        ScrollValue3 = (points - checkPoint2) / (checkPoint3 - checkPoint2);
        CurrentPosition = new Vector3(CheckPoint2Position.x + ((236 * (points - checkPoint2)) / (checkPoint3 - checkPoint2)), 0, 0);
      }
    }

    Update();
  }

  /// <summary>
  /// Fills the league text, title and type, and indexes LeagueName by the numeric league type. If
  /// the user's competitions no longer contain this TimerId, it opens the events list panel instead
  /// and leaves the league fields unchanged.
  /// </summary>
  private void UpdateView()
  {
    if (_competitionData == null)
      return;

    if (!Core.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
    {
      PanelManager.OpenEventsListPanel();
      return;
    }

    var competitionData = Core.Game.User.Competitions[_competitionData.TimerId];
    if (competitionData == null)
    {
      return;
    }


    LeagueText = Language.DailyCompetitions_Dialog.YourLeague + ":";
    LeagueTitle = (string)Language.DailyCompetitions_Dialog.LeagueName[(int)_competitionData.LeagueType];
    LeagueType = (int)_competitionData.LeagueType;
  }

  /// <summary>
  /// Same lookup as UpdateView, but it only recomputes DetailsEnable. It runs when the user joins
  /// or leaves an alliance.
  /// </summary>
  private void UpdateAllianceView()
  {
    if (_competitionData == null)
      return;

    if (!Core.Game.User.Competitions.ContainsKey(_competitionData.TimerId))
    {
      PanelManager.OpenEventsListPanel();
      return;
    }

    var competitionData = Core.Game.User.Competitions[_competitionData.TimerId];
    if (competitionData == null)
    {
      return;
    }
    DetailsEnable = Core.Game.User.Alliance != null && (competitionData.CompetitionStatus == CompetitionStatus.Active || competitionData.CompetitionStatus == CompetitionStatus.Started);
  }

  /// <summary>
  /// Ignores its argument and re-reads the opened competition, so the refresh follows whatever
  /// competition is opened now, not the one passed by the event.
  /// </summary>
  private void EventUpdatePointsHandler(CompetitionData competitionData)
  {
    _competitionData = Core.Game.User.CompetitionOpened;
    if (_competitionData == null)
    {
      return;
    }

    var points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue;
    UpdatePoints(points);
  }

  /// <summary>
  /// Refreshes only the league view. DetailsEnable, which also depends on the status, is recomputed
  /// in UpdateAllianceView.
  /// </summary>
  private void EventUpdateStatusHandler(CompetitionData competitionData)
  {
    UpdateView();
  }

  /// <summary>
  /// The re-read competition may now be null, in which case UpdateView returns without changes.
  /// </summary>
  private void EventOpenedHandler(CompetitionData competitionData)
  {
    _competitionData = Core.Game.User.CompetitionOpened;
    UpdateView();
  }

  private void AllianceAddedHandler(Data.AllianceData allianceData)
  {
    UpdateAllianceView();
  }

  private void AllianceRemovedHandler()
  {
    UpdateAllianceView();
  }
}
