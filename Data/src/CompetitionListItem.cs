/*
 * Shows one competition as a row in a list. The constructor stores the competition data,
 * CreateControls fills the bound properties once from it, and FrameUpdate keeps refreshing the
 * countdown text while the competition is not completed. Each public Property object is what the
 * layout at the given prefab path binds to. The plain property beside each one reads and writes
 * through GetValue and SetValue, so a change reaches the view. Click opens the event info panel
 * for the competition's TimerId, and PressStart and PressEnd switch the press highlight on and
 * off.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;
using EZData;

public class CompetitionListItem : DynamicControl
{
	/// <summary>
	/// Used by CreateControls, UpdateStatus, FrameUpdate and Click. CreateControls and Click
	/// dereference it with no null check, so the constructor is expected to receive a non-null
	/// value.
	/// </summary>
	private readonly CompetitionData _competitionData;

	private readonly Property<Texture2D> _privateIconImageProperty = new Property<Texture2D>();

	private readonly Property<int> _privateEventTypeProperty = new Property<int>();

	private readonly Property<string> _privateCaptionProperty = new Property<string>();

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	private readonly Property<string> _privateTimeValueProperty = new Property<string>();

	private readonly Property<int> _privateStatusProperty = new Property<int>();

	private readonly Property<string> _privateStatusTextProperty = new Property<string>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<bool> _privateTimerEnabledProperty = new Property<bool>();

	public Property<Texture2D> IconImageProperty
	{
		get
		{
			return this._privateIconImageProperty;
		}
	}

	public Texture2D IconImage
	{
		get
		{
			return this.IconImageProperty.GetValue();
		}
		set
		{
			this.IconImageProperty.SetValue(value);
		}
	}

	public Property<int> EventTypeProperty
	{
		get
		{
			return this._privateEventTypeProperty;
		}
	}

	public int EventType
	{
		get
		{
			return this.EventTypeProperty.GetValue();
		}
		set
		{
			this.EventTypeProperty.SetValue(value);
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

	public Property<string> NameProperty
	{
		get
		{
			return this._privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return this.NameProperty.GetValue();
		}
		set
		{
			this.NameProperty.SetValue(value);
		}
	}

	public Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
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

	public Property<int> StatusProperty
	{
		get
		{
			return this._privateStatusProperty;
		}
	}

	public int Status
	{
		get
		{
			return this.StatusProperty.GetValue();
		}
		set
		{
			this.StatusProperty.SetValue(value);
		}
	}

	public Property<string> StatusTextProperty
	{
		get
		{
			return this._privateStatusTextProperty;
		}
	}

	public string StatusText
	{
		get
		{
			return this.StatusTextProperty.GetValue();
		}
		set
		{
			this.StatusTextProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return this._privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return this.ClickEffectEnableProperty.GetValue();
		}
		set
		{
			this.ClickEffectEnableProperty.SetValue(value);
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

	public CompetitionListItem(CompetitionData competitionData) : base("Competitions/CompetitionListItem")
	{
		this._competitionData = competitionData;
	}

	public void Click()
	{
		PanelManager.OpenEventInfoPanel(this._competitionData.TimerId);
	}

	public void PressStart()
	{
		this.ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		this.ClickEffectEnable = false;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The type and status are stored as ints so the view can switch on a number. TimerEnabled
		// is set true for every competition, completed ones included.
		this.EventType = (int)this._competitionData.CompetitionsType;
		this.TimerEnabled = true;
		// Single and Clan captions are the localized word between an opening markup tag and a
		// closing "[-]". Any other type gets the tag pair with nothing between them.
		if (this._competitionData.CompetitionsType == CompetitionsType.Single)
		{
			this.Caption = "[355a1d]" + Language.DailyCompetitions_Dialog.Personal + "[-]";
		}
		else if (this._competitionData.CompetitionsType == CompetitionsType.Clan)
		{
			this.Caption = "[0a439a]" + Language.DailyCompetitions_Dialog.Clan + "[-]";
		}
		else
		{
			this.Caption = "[680a94][-]";
		}
		// The caption dictionary is keyed by LanguageInitializer.currentLang. When that key is
		// absent, the row shows the fixed text "NO LOCALIZATION" and does not fall back to another
		// language.
		this.Name = (this._competitionData.Caption.ContainsKey(LanguageInitializer.currentLang) ? this._competitionData.Caption[LanguageInitializer.currentLang] : "NO LOCALIZATION");
		// Status, description and status text are set only here, so a status change after creation
		// is not reflected until the row is rebuilt.
		this.UpdateStatus(this._competitionData);
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		if (this._competitionData == null)
		{
			return;
		}
		// Completed rows keep the end time written by UpdateStatus. Every other row overwrites
		// TimeValue each frame with the remaining seconds, formatted by SecondsToString with a
		// space separator.
		if (this._competitionData.CompetitionStatus != CompetitionStatus.Completed)
		{
			this.TimeValue = Helper.SecondsToString(this._competitionData.RemainingTime, " ");
		}
	}

	private void UpdateStatus(CompetitionData competitionData)
	{
		this.Status = (int)this._competitionData.CompetitionStatus;
		if (this._competitionData.CompetitionStatus == CompetitionStatus.Completed)
		{
			// The end time is converted to local time and formatted as hour:minute followed by
			// day/month/two-digit year. This is the only place TimeValue is set for a completed
			// competition.
			this.TimeValue = string.Format("{0:HH}:{0:mm} {0:dd}/{0:MM}/{0:yy}", this._competitionData.EndTime.ToLocalTime());
		}
		// Forming, Active and Completed each pick a matching description and status label. Any
		// other status leaves Description and StatusText unset.
		if (this._competitionData.CompetitionStatus == CompetitionStatus.Forming)
		{
			this.Description = Language.DailyCompetitions_Dialog.UntilBeginingOfCompetition;
			this.StatusText = Language.DailyCompetitions_Dialog.Expected;
		}
		else if (this._competitionData.CompetitionStatus == CompetitionStatus.Active)
		{
			this.Description = Language.DailyCompetitions_Dialog.UntilEndOfCompetition;
			this.StatusText = Language.DailyCompetitions_Dialog.New;
		}
		else if (this._competitionData.CompetitionStatus == CompetitionStatus.Completed)
		{
			this.Description = Language.DailyCompetitions_Dialog.CompetitionCompleted;
			this.StatusText = Language.DailyCompetitions_Dialog.Completed;
		}
	}
}
