/*
 * Describes a competition type and tells the player they must join a clan, with a button that
 * opens the alliance panel with tab index 1. The description is chosen from the competition type
 * passed to the constructor. The control's height is measured from the rendered Text widget once
 * the prefab instance exists.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using System;

public class CompetitionAllianceDescriptionControl : DynamicControl
{
  /// <summary>
  /// Last measured height of the Text widget, updated on every PreferableSize read.
  /// </summary>
  private int _messageHeight;
  private readonly CompetitionsType _competitionsType;
  private readonly Property<string> _privateAllianceTextProperty = new Property<string>();
  private readonly Property<string> _privateAlliancesBtnTextProperty = new Property<string>();
  private readonly Property<string> _privateTextProperty = new Property<string>();

  public Property<string> AllianceTextProperty
  {
    get
    {
      return _privateAllianceTextProperty;
    }
  }

  public string AllianceText
  {
    get
    {
      return AllianceTextProperty.GetValue();
    }
    set
    {
      AllianceTextProperty.SetValue(value);
    }
  }

  public Property<string> AlliancesBtnTextProperty
  {
    get
    {
      return _privateAlliancesBtnTextProperty;
    }
  }

  public string AlliancesBtnText
  {
    get
    {
      return AlliancesBtnTextProperty.GetValue();
    }
    set
    {
      AlliancesBtnTextProperty.SetValue(value);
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

  public void AlliancesBtnClick()
  {
    var data = new PanelData();
    data.Set("tabIndex", 1);
    PanelManager.Instance.OpenPanel(typeof(AlliancePanel), data);
  }

  /// <summary>
  /// The type is fixed at construction; CreateControls uses it to choose the description text.
  /// </summary>
  public CompetitionAllianceDescriptionControl(CompetitionsType competitionsType)
    : base("Competitions/CompetitionAllianceDescriptionControl")
  {
    _competitionsType = competitionsType;
  }

  /// <summary>
  /// Before the instance exists, this falls back to the base size. After that, height = max(40,
  /// text height) + 80 + 10, so a 25-unit text gives 130 and a 100-unit text gives 190. The width
  /// is 0.
  /// </summary>
  public override Point PreferableSize
  {
    get
    {
      if (!Instance)
      {
        return base.PreferableSize;
      }

      var textTransform = Instance.transform.Find("Text");
      var bounds = NGUIMath.CalculateRelativeWidgetBounds(textTransform);

      _messageHeight = (int)bounds.size.y;
      var bgHeight = Math.Max(40, _messageHeight);
      return new Point(0, bgHeight + 80 + 10);
    }
  }

  protected override void CreateControls()
  {
    base.CreateControls();
    AllianceText = Language.DailyCompetitions_Dialog.ToParticipateInThisKindOfCompetitionYouHaveToJoinClan;
    AlliancesBtnText = Language.Common.Alliances;
    // Undefined shows the literal "Undefined"; any other value leaves Text unset.
    switch (_competitionsType)
    {
      case CompetitionsType.Personal:
        Text = Language.DailyCompetitions_Dialog.ThisIsAPersonalCompetitionConductedBetweenAllJarlsMeaningOfCompetitionIsSimpleAllJarlsCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPoints;
        break;
      case CompetitionsType.Alliance:
        Text = Language.DailyCompetitions_Dialog.ThisClanCompetitionConductedAmongAllClansMeaningOfCompetitionIsSimpleAllClansAreCompetingWithEachOtherTakeAppropriateActionAndGettingPaidForItACertainNumberOfPointsPleaseNoteThatThisCompetitionMayParticipateOnlyClan;
        break;
      case CompetitionsType.Undefined:
        Text = "Undefined";
        break;
    }
  }
}
