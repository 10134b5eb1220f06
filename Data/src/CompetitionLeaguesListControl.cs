/*
 * Drives the league selector for the user's opened competition: six league tabs, each with an
 * own-league marker and a click-effect flag, and a header with the league name, place and points.
 * A tab click changes _selectedLeague, rebuilds the view through UpdateView and raises
 * LeagueSelected, which the rating list uses to reload. UpdateView fills place and points only
 * when the selected league is the user's own and the user takes part, meaning the competition is
 * not an alliance one or the user has an alliance. CreateControls subscribes to
 * CompetitionsManager.UpdatePoints to refresh the points text, and Clean removes that
 * subscription.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionLeaguesListControl : DynamicControl
{
	/// <summary>
	/// League shown now; starts as the value passed in, which the rating list has already mapped
	/// from My to League_1.
	/// </summary>
	private CompetitionLeagueType _selectedLeague;
	/// <summary>
	/// Opened competition, read in CreateControls and read again on every points update; UpdateView
	/// reads its LeagueType, Place and points.
	/// </summary>
	private CompetitionData _competitionData;
	/// <summary>
	/// Each Property field backs a public XProperty accessor and a plain value property whose
	/// getter and setter go through GetValue and SetValue.
	/// </summary>
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	/// <summary>
	/// Holds the int value of _selectedLeague; UpdateView also uses it as the index into the league
	/// name table.
	/// </summary>
	private readonly Property<int> _privateSelectedProperty = new Property<int>();
	/// <summary>
	/// IsMyLeagueN is true only on the tab of the user's own league, and only while some other tab
	/// is selected.
	/// </summary>
	private readonly Property<bool> _privateIsMyLeague1Property = new Property<bool>();
	private readonly Property<bool> _privateIsMyLeague2Property = new Property<bool>();
	private readonly Property<bool> _privateIsMyLeague3Property = new Property<bool>();
	private readonly Property<bool> _privateIsMyLeague4Property = new Property<bool>();
	private readonly Property<bool> _privateIsMyLeague5Property = new Property<bool>();
	private readonly Property<bool> _privateIsMyLeague6Property = new Property<bool>();
	/// <summary>
	/// ClickEffectEnableN is true from PressStartN until PressEndN for tab N.
	/// </summary>
	private readonly Property<bool> _privateClickEffectEnable1Property = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnable2Property = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnable3Property = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnable4Property = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnable5Property = new Property<bool>();
	private readonly Property<bool> _privateClickEffectEnable6Property = new Property<bool>();
	/// <summary>
	/// Header texts and name position; the place and points texts are empty whenever the selected
	/// league is not the user's own.
	/// </summary>
	private readonly Property<string> _privateLeagueNameProperty = new Property<string>();
	private readonly Property<string> _privateLeaguePlaceTextProperty = new Property<string>();
	private readonly Property<string> _privateLeaguePlaceValueProperty = new Property<string>();
	private readonly Property<string> _privateLeaguePointsTextProperty = new Property<string>();
	private readonly Property<string> _privateLeaguePointsValueProperty = new Property<string>();
	private readonly Property<Vector2> _privateLeagueNamePositionProperty = new Property<Vector2>();

	public CompetitionLeaguesListControl(CompetitionLeagueType selectedLeague)
		: base(@"Competitions/CompetitionLeaguesListControl")
	{
		_selectedLeague = selectedLeague;
	}

	/// <summary>
	/// Raised only when a tab changes the selection, never when the already selected tab is clicked
	/// again.
	/// </summary>
	public event ParameterHandler<CompetitionLeagueType> LeagueSelected;

	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<int> SelectedProperty
	{
		get { return _privateSelectedProperty; }
	}

	public int Selected
	{
		get { return SelectedProperty.GetValue(); }
		set { SelectedProperty.SetValue(value); }
	}

	public Property<bool> IsMyLeague1Property
	{
		get { return _privateIsMyLeague1Property; }
	}

	public bool IsMyLeague1
	{
		get { return IsMyLeague1Property.GetValue(); }
		set { IsMyLeague1Property.SetValue(value); }
	}

	public Property<bool> IsMyLeague2Property
	{
		get { return _privateIsMyLeague2Property; }
	}

	public bool IsMyLeague2
	{
		get { return IsMyLeague2Property.GetValue(); }
		set { IsMyLeague2Property.SetValue(value); }
	}

	public Property<bool> IsMyLeague3Property
	{
		get { return _privateIsMyLeague3Property; }
	}

	public bool IsMyLeague3
	{
		get { return IsMyLeague3Property.GetValue(); }
		set { IsMyLeague3Property.SetValue(value); }
	}

	public Property<bool> IsMyLeague4Property
	{
		get { return _privateIsMyLeague4Property; }
	}

	public bool IsMyLeague4
	{
		get { return IsMyLeague4Property.GetValue(); }
		set { IsMyLeague4Property.SetValue(value); }
	}

	public Property<bool> IsMyLeague5Property
	{
		get { return _privateIsMyLeague5Property; }
	}

	public bool IsMyLeague5
	{
		get { return IsMyLeague5Property.GetValue(); }
		set { IsMyLeague5Property.SetValue(value); }
	}

	public Property<bool> IsMyLeague6Property
	{
		get { return _privateIsMyLeague6Property; }
	}

	public bool IsMyLeague6
	{
		get { return IsMyLeague6Property.GetValue(); }
		set { IsMyLeague6Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable1Property
	{
		get { return _privateClickEffectEnable1Property; }
	}

	public bool ClickEffectEnable1
	{
		get { return ClickEffectEnable1Property.GetValue(); }
		set { ClickEffectEnable1Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable2Property
	{
		get { return _privateClickEffectEnable2Property; }
	}

	public bool ClickEffectEnable2
	{
		get { return ClickEffectEnable2Property.GetValue(); }
		set { ClickEffectEnable2Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable3Property
	{
		get { return _privateClickEffectEnable3Property; }
	}

	public bool ClickEffectEnable3
	{
		get { return ClickEffectEnable3Property.GetValue(); }
		set { ClickEffectEnable3Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable4Property
	{
		get { return _privateClickEffectEnable4Property; }
	}

	public bool ClickEffectEnable4
	{
		get { return ClickEffectEnable4Property.GetValue(); }
		set { ClickEffectEnable4Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable5Property
	{
		get { return _privateClickEffectEnable5Property; }
	}

	public bool ClickEffectEnable5
	{
		get { return ClickEffectEnable5Property.GetValue(); }
		set { ClickEffectEnable5Property.SetValue(value); }
	}

	public Property<bool> ClickEffectEnable6Property
	{
		get { return _privateClickEffectEnable6Property; }
	}

	public bool ClickEffectEnable6
	{
		get { return ClickEffectEnable6Property.GetValue(); }
		set { ClickEffectEnable6Property.SetValue(value); }
	}

	public Property<string> LeagueNameProperty
	{
		get { return _privateLeagueNameProperty; }
	}

	public string LeagueName
	{
		get { return LeagueNameProperty.GetValue(); }
		set { LeagueNameProperty.SetValue(value); }
	}

	public Property<string> LeaguePlaceTextProperty
	{
		get { return _privateLeaguePlaceTextProperty; }
	}

	public string LeaguePlaceText
	{
		get { return LeaguePlaceTextProperty.GetValue(); }
		set { LeaguePlaceTextProperty.SetValue(value); }
	}

	public Property<string> LeaguePlaceValueProperty
	{
		get { return _privateLeaguePlaceValueProperty; }
	}

	public string LeaguePlaceValue
	{
		get { return LeaguePlaceValueProperty.GetValue(); }
		set { LeaguePlaceValueProperty.SetValue(value); }
	}

	public Property<string> LeaguePointsTextProperty
	{
		get { return _privateLeaguePointsTextProperty; }
	}

	public string LeaguePointsText
	{
		get { return LeaguePointsTextProperty.GetValue(); }
		set { LeaguePointsTextProperty.SetValue(value); }
	}

	public Property<string> LeaguePointsValueProperty
	{
		get { return _privateLeaguePointsValueProperty; }
	}

	public string LeaguePointsValue
	{
		get { return LeaguePointsValueProperty.GetValue(); }
		set { LeaguePointsValueProperty.SetValue(value); }
	}

	public Property<Vector2> LeagueNamePositionProperty
	{
		get { return _privateLeagueNamePositionProperty; }
	}

	public Vector2 LeagueNamePosition
	{
		get { return LeagueNamePositionProperty.GetValue(); }
		set { LeagueNamePositionProperty.SetValue(value); }
	}

	/// <summary>
	/// A second click on the selected tab returns early, so no reload is started; otherwise the
	/// view is updated before listeners are told, so it already shows the new tab when the rating
	/// request starts.
	/// </summary>
	public void League1Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_1)
			return;

		_selectedLeague = CompetitionLeagueType.League_1;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}

	/// <summary>
	/// Same steps as League1Clicked, for League_2.
	/// </summary>
	public void League2Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_2)
			return;

		_selectedLeague = CompetitionLeagueType.League_2;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}

	/// <summary>
	/// Same steps as League1Clicked, for League_3.
	/// </summary>
	public void League3Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_3)
			return;

		_selectedLeague = CompetitionLeagueType.League_3;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}

	/// <summary>
	/// Same steps as League1Clicked, for League_4.
	/// </summary>
	public void League4Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_4)
			return;

		_selectedLeague = CompetitionLeagueType.League_4;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}

	/// <summary>
	/// Same steps as League1Clicked, for League_5.
	/// </summary>
	public void League5Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_5)
			return;

		_selectedLeague = CompetitionLeagueType.League_5;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}

	/// <summary>
	/// Same steps as League1Clicked, for League_6.
	/// </summary>
	public void League6Clicked()
	{
		if(_selectedLeague == CompetitionLeagueType.League_6)
			return;

		_selectedLeague = CompetitionLeagueType.League_6;
		UpdateView();
		if (LeagueSelected != null)
			LeagueSelected(_selectedLeague);
	}
	/// <summary>
	/// Each PressStartN and PressEndN pair turns tab N's click effect on while it is pressed and
	/// off on release.
	/// </summary>
	public void PressStart1()
	{
		ClickEffectEnable1 = true;
	}

	public void PressEnd1()
	{
		ClickEffectEnable1 = false;
	}

	public void PressStart2()
	{
		ClickEffectEnable2 = true;
	}

	public void PressEnd2()
	{
		ClickEffectEnable2 = false;
	}

	public void PressStart3()
	{
		ClickEffectEnable3 = true;
	}

	public void PressEnd3()
	{
		ClickEffectEnable3 = false;
	}

	public void PressStart4()
	{
		ClickEffectEnable4 = true;
	}

	public void PressEnd4()
	{
		ClickEffectEnable4 = false;
	}

	public void PressStart5()
	{
		ClickEffectEnable5 = true;
	}

	public void PressEnd5()
	{
		ClickEffectEnable5 = false;
	}

	public void PressStart6()
	{
		ClickEffectEnable6 = true;
	}

	public void PressEnd6()
	{
		ClickEffectEnable6 = false;
	}

	/// <summary>
	/// Removes the UpdatePoints handler added in CreateControls so the manager stops calling into a
	/// control that has been cleaned.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		Core.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		_competitionData = Core.Game.User.CompetitionOpened;
		// Returning here also skips the UpdatePoints subscription, so a control without an opened
		// competition never gets points updates.
		if (_competitionData == null)
			return;
		Title = Language.DailyCompetitions_Dialog.Leagues;
		// UpdateView depends on _competitionData, which the check above makes non-null.
		UpdateView();
		Core.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
	}
	
	private void UpdateView()
	{
		Selected = (int)_selectedLeague;
		// The name is looked up by the league's int value, so the table must have an entry for
		// each league the tabs can select.
		LeagueName = (string)Language.DailyCompetitions_Dialog.LeagueName[Selected];

		// If the opened competition is missing from the user's list, the markers and header keep
		// the values they had before.
		var openCompetition = Core.Game.User.Competitions[_competitionData.TimerId];
		if (openCompetition == null)
			return;

		// The user takes part when the competition is not an alliance one, or when it is and the
		// user has an alliance; in an alliance competition without an alliance both flags are
		// false, so no marker or header values are shown.
		var userJoinedAlliance = openCompetition.CompetitionsType == CompetitionsType.Alliance && Core.Game.User.Alliance != null;
		var isNotAllianceType = openCompetition.CompetitionsType != CompetitionsType.Alliance;
		
		// Example: user's league League_2 with League_4 selected makes only IsMyLeague2 true;
		// selecting League_2 turns all six off, since the header then shows place and points
		// instead.
		IsMyLeague1 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_1 && _selectedLeague != CompetitionLeagueType.League_1;
		IsMyLeague2 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_2 && _selectedLeague != CompetitionLeagueType.League_2;
		IsMyLeague3 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_3 && _selectedLeague != CompetitionLeagueType.League_3;
		IsMyLeague4 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_4 && _selectedLeague != CompetitionLeagueType.League_4;
		IsMyLeague5 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_5 && _selectedLeague != CompetitionLeagueType.League_5;
		IsMyLeague6 = (userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == CompetitionLeagueType.League_6 && _selectedLeague != CompetitionLeagueType.League_6;

		if((userJoinedAlliance || isNotAllianceType) && _competitionData.LeagueType == _selectedLeague)
		{ 
			LeaguePlaceText = Language.DailyCompetitions_Dialog.PlaceInRating;
			LeaguePlaceValue = _competitionData.Place.ToString();
			LeaguePointsText = Language.DailyCompetitions_Dialog.Points + ":";
			// The larger of Points and PointsValue is shown, e.g. Points 1200 and PointsValue 1500
			// show 1500.
			var points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue;
			LeaguePointsValue = Helper.FormatNumberWithSeparator(points, 0);
			// The league name gets one position when the place and points lines are filled and
			// another when they are empty.
			LeagueNamePosition = new Vector2(385f, -143f);
		}
		else
		{
			LeaguePlaceText = string.Empty;
			LeaguePlaceValue = string.Empty;
			LeaguePointsText = string.Empty;
			LeaguePointsValue = string.Empty;
			LeagueNamePosition = new Vector2(385f, -155f);
		}
	}

	/// <summary>
	/// Re-reads the opened competition from the user instead of using the argument, and refreshes
	/// only the points value; the place and the markers stay as UpdateView last set them.
	/// </summary>
	void EventUpdatePointsHandler(CompetitionData competitionData)
	{
		_competitionData = Core.Game.User.CompetitionOpened;
		if(_competitionData == null)
			return;
		var points = _competitionData.Points > _competitionData.PointsValue ? _competitionData.Points : _competitionData.PointsValue; 
		LeaguePointsValue = points.ToString();
	}
}
