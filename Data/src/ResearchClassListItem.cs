/*
 * Shows one research class as a bindable card: localized name and description, a learned-of-total
 * count, and whether any research in the class can be started now. When a research of that class
 * is queued, the card also shows its title, icon, remaining time, progress and speed-up or help
 * buttons. CreateControls fills the static text, picks the class image, computes the state and
 * subscribes to research, queue and building changes, each of which recomputes part of that state.
 * Clean must undo those subscriptions. FrameUpdate refreshes the timer values each frame from the
 * queue entry held in _rqdata.
 */
using System.Collections.Generic;
using UnityEngine;

using DictionaryInfo;
using Data;
using Braredex.Vikings.Server.API.Dictionary;
using System;
using Braredex.Vikings.Server.API;
using EZData;

public class ResearchClassListItem : DynamicControl 
{
	/// <summary>
	/// Queue entry for the research of this class currently in progress, or null when none is
	/// queued; only UpdateViewType sets it, and the button handlers and FrameUpdate read it.
	/// </summary>
	private ResearchData _rqdata;

	/// <summary>
	/// Each backing Property below is exposed both through a ...Property getter and through a plain
	/// get/set wrapper that calls GetValue and SetValue.
	/// </summary>
	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	private readonly Property<string> _privateLearnedProperty = new Property<string>();

	private readonly Property<string> _privateLearnedNofNProperty = new Property<string>();

	private readonly Property<bool> _privateCanBeResearchedProperty = new Property<bool>();

	private readonly Property<int> _privateViewTypeProperty = new Property<int>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<float> _privateScrollValueProperty = new Property<float>();

	private readonly Property<string> _privateProgressValueProperty = new Property<string>();

	private readonly Property<string> _privateSpeedUpBtnTextProperty = new Property<string>();

	private readonly Property<string> _privateResearchTitleProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateCurrentResearchImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();

	private readonly Property<string> _privateFreeSpeedUpBtnTextProperty = new Property<string>();

	private readonly Property<bool> _privateFreeSpeedupEnabledProperty = new Property<bool>();

	private readonly Property<GameObject> _privateTutorialRectGameObjectProperty = new Property<GameObject>();

	/// <summary>
	/// Card size while nothing is queued (ViewType 0); the taller OpenedPreferableSize is used when
	/// ViewType is 1.
	/// </summary>
	private static readonly Point ClosedPreferableSize = new Point(740, 156);

	private static readonly Point OpenedPreferableSize = new Point(740, 278);

	public event ParameterHandler<ResearchClass> Clicked;

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	public Property<string> LearnedProperty
	{
		get
		{
			return _privateLearnedProperty;
		}
	}

	public string Learned
	{
		get
		{
			return LearnedProperty.GetValue();
		}
		set
		{
			LearnedProperty.SetValue(value);
		}
	}

	public Property<string> LearnedNofNProperty
	{
		get
		{
			return _privateLearnedNofNProperty;
		}
	}

	public string LearnedNofN
	{
		get
		{
			return LearnedNofNProperty.GetValue();
		}
		set
		{
			LearnedNofNProperty.SetValue(value);
		}
	}

	public Property<bool> CanBeResearchedProperty
	{
		get
		{
			return _privateCanBeResearchedProperty;
		}
	}

	public bool CanBeResearched
	{
		get
		{
			return CanBeResearchedProperty.GetValue();
		}
		set
		{
			CanBeResearchedProperty.SetValue(value);
		}
	}

	public Property<int> ViewTypeProperty
	{
		get
		{
			return _privateViewTypeProperty;
		}
	}

	public int ViewType
	{
		get
		{
			return ViewTypeProperty.GetValue();
		}
		set
		{
			ViewTypeProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<float> ScrollValueProperty
	{
		get
		{
			return _privateScrollValueProperty;
		}
	}

	public float ScrollValue
	{
		get
		{
			return ScrollValueProperty.GetValue();
		}
		set
		{
			ScrollValueProperty.SetValue(value);
		}
	}

	public Property<string> ProgressValueProperty
	{
		get
		{
			return _privateProgressValueProperty;
		}
	}

	public string ProgressValue
	{
		get
		{
			return ProgressValueProperty.GetValue();
		}
		set
		{
			ProgressValueProperty.SetValue(value);
		}
	}

	public Property<string> SpeedUpBtnTextProperty
	{
		get
		{
			return _privateSpeedUpBtnTextProperty;
		}
	}

	public string SpeedUpBtnText
	{
		get
		{
			return SpeedUpBtnTextProperty.GetValue();
		}
		set
		{
			SpeedUpBtnTextProperty.SetValue(value);
		}
	}

	public Property<string> ResearchTitleProperty
	{
		get
		{
			return _privateResearchTitleProperty;
		}
	}

	public string ResearchTitle
	{
		get
		{
			return ResearchTitleProperty.GetValue();
		}
		set
		{
			ResearchTitleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public Property<Texture2D> CurrentResearchImageProperty
	{
		get
		{
			return _privateCurrentResearchImageProperty;
		}
	}

	public Texture2D CurrentResearchImage
	{
		get
		{
			return CurrentResearchImageProperty.GetValue();
		}
		set
		{
			CurrentResearchImageProperty.SetValue(value);
		}
	}

	public Property<bool> HelpEnabledProperty
	{
		get
		{
			return _privateHelpEnabledProperty;
		}
	}

	public bool HelpEnabled
	{
		get
		{
			return HelpEnabledProperty.GetValue();
		}
		set
		{
			HelpEnabledProperty.SetValue(value);
		}
	}

	public Property<string> FreeSpeedUpBtnTextProperty
	{
		get
		{
			return _privateFreeSpeedUpBtnTextProperty;
		}
	}

	public string FreeSpeedUpBtnText
	{
		get
		{
			return FreeSpeedUpBtnTextProperty.GetValue();
		}
		set
		{
			FreeSpeedUpBtnTextProperty.SetValue(value);
		}
	}

	public Property<bool> FreeSpeedupEnabledProperty
	{
		get
		{
			return _privateFreeSpeedupEnabledProperty;
		}
	}

	public bool FreeSpeedupEnabled
	{
		get
		{
			return FreeSpeedupEnabledProperty.GetValue();
		}
		set
		{
			FreeSpeedupEnabledProperty.SetValue(value);
		}
	}

	public Property<GameObject> TutorialRectGameObjectProperty
	{
		get
		{
			return _privateTutorialRectGameObjectProperty;
		}
	}

	public GameObject TutorialRectGameObject
	{
		get
		{
			return TutorialRectGameObjectProperty.GetValue();
		}
		set
		{
			TutorialRectGameObjectProperty.SetValue(value);
		}
	}

	public ResearchClassListItem(ResearchClass researchClass)
		: base("Research/ClassListItem")
	{
		Class = researchClass;
	}

	/// <summary>
	/// Reports this card's class to the listener attached by the list, if there is one.
	/// </summary>
	public void Click()
	{
		if (Clicked != null)
		{
			Clicked(Class);
		}
	}

	/// <summary>
	/// PressStart and PressEnd toggle the pressed highlight through ClickEffectEnable;
	/// CreateControls starts it switched off.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	/// <summary>
	/// Opens the speed-up panel for the queued research; does nothing while no research of this
	/// class is in progress.
	/// </summary>
	public void SpeedUpBtnClick()
	{
		if (_rqdata == null)
		{
			return;
		}

		PanelManager.ShowResearchSpeedup(_rqdata.QueueKey);
	}

	/// <summary>
	/// The only guard here is that something is queued; this method does not check
	/// FreeSpeedupEnabled itself.
	/// </summary>
	public void FreeSpeedUpBtnClick()
	{
		if (_rqdata == null)
		{
			return;
		}

		Core.Server.Research.Complete(_rqdata.QueueKey);
	}

	public void HelpClick()
	{
		if (_rqdata == null)
		{
			return;
		}

		// Requests alliance help for this queue key; once such a request exists, FrameUpdate sets
		// HelpEnabled to false.
		Core.Server.Alliance.RequestResearchHelp(_rqdata.QueueKey);
	}

	public ResearchClass Class { get; private set; }

	public override Point PreferableSize 
	{
		get
		{
			// Height follows the state chosen by UpdateViewType: 278 with a research queued, 156
			// otherwise, with the width fixed at 740.
			return ViewType == 1 ? OpenedPreferableSize : ClosedPreferableSize;
		}
	}

	public override void Clean()
	{
		base.Clean();

		// Drops the outside listeners and the three manager subscriptions made in CreateControls,
		// so the shared managers no longer call into a cleaned card.
		Clicked = null;

		Core.Game.BuildingManager.Changed -= BuildingChangedHandler;
		Core.Game.ResearchManager.QueueChanged -= QueueChangedHandler;
		Core.Game.ResearchManager.Changed -= ResearchesUpdatedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Class is cast to an index into the localized name and description tables, so the order
		// of those tables must match the enum values.
		Name = Language.Researches_Dialog.ResearchClassName[(int)Class];
		Description = Language.Researches_Dialog.ResearchClassDescription[(int)Class];
		SpeedUpBtnText = Language.Common.SpeedUp;
		FreeSpeedUpBtnText = Language.Common.FreeOfCharge;
		string path = string.Empty;

        // The class picks the image folder under Research/; a class not listed leaves path empty.
        if (Class == ResearchClass.EconomicResearch)
        {
            path = "ecomomic";
        }
		else if (Class == ResearchClass.TrainingResearch)
        {
			path = "training";
        }
        else if (Class == ResearchClass.MilitaryResearch)
        {
            path = "military";
        }
        else if (Class == ResearchClass.ExplorationResearch)
        {
			path = "exploration";
        }
		SetImageFromResource(ImageProperty, "Research/" + path, true, false);

		ClickEffectEnable = false;

		// UpdateView computes CanBeResearched, then UpdateViewType looks for a queued research and
		// sets ViewType, so the card starts in the right state before any event arrives.
		UpdateView();
		UpdateViewType();

		Core.Game.ResearchManager.Changed += ResearchesUpdatedHandler;
		Core.Game.ResearchManager.QueueChanged += QueueChangedHandler;
		Core.Game.BuildingManager.Changed += BuildingChangedHandler;
	}

	/// <summary>
	/// Sums MaxLevel and the user's current level over every research in the class. For example,
	/// researches with max levels 5 and 10 at user levels 2 and 3 give learned 5 and total 15,
	/// which are passed to the NOfN format.
	/// </summary>
	protected override void UpdateControls()
	{
		base.UpdateControls();

		int learned = 0;
		int total = 0;
		var researches = DataHelper.GetResearchByClass(Class);
		// A null class list is logged, and the previous text stays in place.
		if (researches == null)
		{
			Core.LogError("Error: Not found research class!");
			return;
		}
		foreach (var research in researches)
		{
			total += research.MaxLevel;
			learned += DataHelper.GetUserResearchLevel(research.Type);
		}

		Learned = Language.Researches_Dialog.Learned + " ";
		LearnedNofN = string.Format(Language.Researches_Dialog.NOfN, learned, total);
	}
	
	/// <summary>
	/// Sets CanBeResearched when at least one research of this class can move to its next level
	/// right now. For each research it checks whether the user already has it. If not, level 1 is
	/// checked; if it is at MaxLevel it is skipped; otherwise level + 1 is checked. The first
	/// research with no blocking requirements ends the search.
	/// </summary>
	private void UpdateView()
	{
		CanBeResearched = false;
		var researches = DataHelper.GetResearchByClass(Class);
		var userResearch = DataHelper.GetUserResearchByClass(Class);
		for (int i = 0; i < researches.Count; i++)
		{
			int index = -1;
			// Linear search of the user's research types; index stays -1 when this research has
			// not been started.
			for (int j = 0; j < userResearch.Count; j++)
			{
				if (userResearch[j] == researches[i].Type)
				{
					index = j;
					break;
				}
			}

			Condition problems = null;
			if (index == -1)
			{
				problems = DataHelper.GetUpgradeProblems(researches[i].Type, 1, -1);
			}
			else
			{
				var level = DataHelper.GetUserResearchLevel(userResearch[index]);
				var dictRes = Core.Game.Dictionary.Research[userResearch[index]];
				if (level >= dictRes.MaxLevel)
				{
					continue;
				}
				problems = DataHelper.GetUpgradeProblems(researches[i].Type, level + 1, -1);
			}

			// A null condition and a condition with an empty requirement list both mean nothing
			// blocks the upgrade.
			if (problems == null || problems.Requirements.Count == 0)
			{
				CanBeResearched = true;
				break;
			}
		}
	}

	/// <summary>
	/// Stores the first research of this class found in the queue, sets its localized title and
	/// icon, and switches ViewType to 1. With nothing queued, ViewType is 0 and CanBeResearched is
	/// recomputed.
	/// </summary>
	private void UpdateViewType()
	{
		_rqdata = null;
		var researches = DataHelper.GetResearchByClass(Class);
		foreach (var research in researches)
		{
			var rqData = ResearchManager.FindResearchQueueByType(research.Type);
			if (rqData != null)
			{
				_rqdata = rqData;
				ResearchTitle = Language.Researches.Name[(int)_rqdata.Research.Type];
				SetImage(CurrentResearchImageProperty, Core.Game.Dictionary.Research[_rqdata.Research.Type].Icon);
				break;
			}
		}

		ViewType = _rqdata == null ? 0 : 1;

		if (_rqdata == null)
		{
			UpdateView();
		}
	}

	private void ResearchesUpdatedHandler(UpdateTypes type, List<ResearchType> list)
	{
		UpdateView();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		// Runs every frame but returns at once while nothing is queued or game or user data are
		// absent.
		if (_rqdata == null || Core.Game == null || Core.Game.User == null)
		{
			return;
		}

		// Free speed-up is offered while the remaining time is below the free threshold returned
		// by DataHelper.
		FreeSpeedupEnabled = _rqdata.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
		ProgressValue = Helper.SecondsToString(_rqdata.RemainingTime, " ");
		// Progress bar value is the elapsed part of the total time, divided by the total time.
		ScrollValue = (_rqdata.TotalTime - _rqdata.RemainingTime ) / _rqdata.TotalTime;
		// Help is offered only when free speed-up is not, the user belongs to an alliance with a
		// positive Id, and no help request exists yet for this queue key.
		HelpEnabled = !FreeSpeedupEnabled && Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id > 0 && !Core.Game.User.ContainsUserHelpRequest(HelpType.Research, _rqdata.QueueKey);
	}

	/// <summary>
	/// Queue changes can start or end the in-progress view, so the whole view type is recomputed.
	/// </summary>
	private void QueueChangedHandler(UpdateTypes type, List<int> list)
	{
		UpdateViewType();
	}

	/// <summary>
	/// Building changes can satisfy or break upgrade requirements, so CanBeResearched is
	/// recomputed.
	/// </summary>
	private void BuildingChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		UpdateView();
	}
}
