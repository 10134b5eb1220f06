/*
 * Shows the countdown for the competition the user currently has open. CreateControls caches
 * User.CompetitionOpened, fills the labels through UpdateView, and subscribes to the competitions
 * manager's Opened and UpdateStatus events. Clean removes both handlers, so the two must stay
 * paired; otherwise a cleaned control would keep reacting. FrameUpdate re-reads the live entry
 * from User.Competitions by TimerId on every frame, so the time follows that dictionary rather
 * than the cached object.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;

public class CompetitionTimeEllapsedControl : DynamicControl
{
	/// <summary>
	/// Only its TimerId is used, to find the current entry in User.Competitions. It is replaced
	/// whenever another competition is opened.
	/// </summary>
	private CompetitionData _competitionData;

	private readonly Property<string> _privateTextProperty = new Property<string>();

	private readonly Property<string> _privateTimeValueProperty = new Property<string>();

	private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

	private readonly Property<string> _privateCaptionProperty = new Property<string>();

	public Property<string> TextProperty
	{
		get
		{
			return this._privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return this.TextProperty.GetValue();
		}
		set
		{
			this.TextProperty.SetValue(value);
		}
	}

	public Property<string> TimeValueProperty
	{
		get
		{
			return this._privateTimeValueProperty;
		}
	}

	public string TimeValue
	{
		get
		{
			return this.TimeValueProperty.GetValue();
		}
		set
		{
			this.TimeValueProperty.SetValue(value);
		}
	}

	public Property<bool> TimerEnabledProperty
	{
		get
		{
			return this._privateTimerEnabledProperty;
		}
	}

	public bool TimerEnabled
	{
		get
		{
			return this.TimerEnabledProperty.GetValue();
		}
		set
		{
			this.TimerEnabledProperty.SetValue(value);
		}
	}

	public Property<string> CaptionProperty
	{
		get
		{
			return this._privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return this.CaptionProperty.GetValue();
		}
		set
		{
			this.CaptionProperty.SetValue(value);
		}
	}

	public CompetitionTimeEllapsedControl() : base("Competitions/CompetitionTimeEllapsedControl")
	{
	}

	public override void Clean()
	{
		base.Clean();
		// Removing a freshly created delegate works because delegates compare equal by target and
		// method.
		Core.Game.CompetitionsManager.Opened -= new ParameterHandler<CompetitionData>(this.EventOpenedHandler);
		Core.Game.CompetitionsManager.UpdateStatus -= new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._competitionData = Core.Game.User.CompetitionOpened;
		this.UpdateView();
		Core.Game.CompetitionsManager.Opened += new ParameterHandler<CompetitionData>(this.EventOpenedHandler);
		Core.Game.CompetitionsManager.UpdateStatus += new ParameterHandler<CompetitionData>(this.EventUpdateStatusHandler);
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// If any link in this chain is missing, or the TimerId is no longer in the dictionary, the
		// update is skipped and the last shown time stays.
		if (this._competitionData == null || Core.Game.User == null || Core.Game.User.Competitions == null || !Core.Game.User.Competitions.ContainsKey(this._competitionData.TimerId))
		{
			return;
		}
		CompetitionData competitionData = Core.Game.User.Competitions[this._competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}
		this.TimeValue = Helper.SecondsToString(competitionData.RemainingTime, " ");
	}

	private void UpdateView()
	{
		if (this._competitionData == null)
		{
			return;
		}
		// When the competition has dropped out of the user's list, this opens the events list
		// panel and leaves the labels as they were.
		if (!Core.Game.User.Competitions.ContainsKey(this._competitionData.TimerId))
		{
			PanelManager.OpenEventsListPanel();
			return;
		}
		CompetitionData competitionData = Core.Game.User.Competitions[this._competitionData.TimerId];
		if (competitionData == null)
		{
			return;
		}
		// The timer runs only while the competition is forming or active. Completed writes
		// Caption, while Active and Forming write Text, so each status fills a different label.
		this.TimerEnabled = (competitionData.CompetitionStatus == CompetitionStatus.Active || competitionData.CompetitionStatus == CompetitionStatus.Forming);
		if (competitionData.CompetitionStatus == CompetitionStatus.Completed)
		{
			this.Caption = Language.DailyCompetitions_Dialog.CompetitionCompleted;
		}
		else if (competitionData.CompetitionStatus == CompetitionStatus.Active)
		{
			this.Text = Language.DailyCompetitions_Dialog.TillEndOfCompetitionLeft;
		}
		else if (competitionData.CompetitionStatus == CompetitionStatus.Forming)
		{
			this.Text = Language.DailyCompetitions_Dialog.CompetitionWillStartIn;
		}
	}

	private void EventUpdateStatusHandler(CompetitionData v)
	{
		// The event argument is ignored; UpdateView re-reads the current entry by the cached
		// TimerId.
		this.UpdateView();
	}

	private void EventOpenedHandler(CompetitionData v)
	{
		// The newly opened competition is taken from the user, not from the event argument.
		this._competitionData = Core.Game.User.CompetitionOpened;
		this.UpdateView();
	}
}
