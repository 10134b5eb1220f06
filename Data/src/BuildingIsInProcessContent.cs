/*
 * Dialog body telling the player that a building job is already running, with the job's title, a
 * countdown and buttons for free finish, speed-up and alliance help. CreateControls and every
 * frame both run UpdatePanel, which first chooses the tracked job from the current city's queues
 * and then writes its state into the bound properties. A tracked job is kept until its remaining
 * time falls to 0.1 seconds; after that, the first build-queue entry wins over the first
 * destroy-queue entry. If both queues are empty on the first pass, the panel closes itself.
 */
using EZData;
using Braredex.Vikings.Server.API;
using System.Collections.Generic;
using System.Linq;
using APIDictionary = Braredex.Vikings.Server.API.Dictionary;

public class BuildingIsInProcessContent : DynamicControl
{
    enum ProcessType
    {
        none,
        building,
        upgrade,
        destruction
    }

    /// <summary>
    /// True only from CreateControls until the end of the first UpdateData, so an empty queue
    /// closes the panel only when it opens.
    /// </summary>
    bool _firstRun = false;

    public BuildingIsInProcessContent() : base("BuildingsStorePanel/BuildingIsInProcessContent")
	{
	}

    Data.BuildingData _buildingData;
    /// <summary>
    /// Because _buildingData starts null, the first UpdateData always reassigns this together with
    /// the building.
    /// </summary>
    ProcessType _currentProcessType = ProcessType.building;


    readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return this._privateTitleProperty; }
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    readonly Property<string> _privateDescriptionProperty = new Property<string>();
    public Property<string> DescriptionProperty
    {
        get { return this._privateDescriptionProperty; }
    }
    public string Description
    {
        get { return DescriptionProperty.GetValue(); }
        set { DescriptionProperty.SetValue(value); }
    }

    /// <summary>
    /// UpdateData and UpdateVisualData always set TimerVisible and CompleteVisible as opposites.
    /// </summary>
    readonly Property<bool> _privateTimerVisibleProperty = new Property<bool>();
    public Property<bool> TimerVisibleProperty
    {
        get { return this._privateTimerVisibleProperty; }
    }
    public bool TimerVisible
    {
        get { return TimerVisibleProperty.GetValue(); }
        set { TimerVisibleProperty.SetValue(value); }
    }

    readonly Property<bool> _privateCompleteVisibleProperty = new Property<bool>();
    public Property<bool> CompleteVisibleProperty
    {
        get { return this._privateCompleteVisibleProperty; }
    }
    public bool CompleteVisible
    {
        get { return CompleteVisibleProperty.GetValue(); }
        set { CompleteVisibleProperty.SetValue(value); }
    }

    readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    public Property<bool> FreeBoostEnabledProperty
    {
        get { return this._privateFreeBoostEnabledProperty; }
    }
    public bool FreeBoostEnabled
    {
        get { return FreeBoostEnabledProperty.GetValue(); }
        set { FreeBoostEnabledProperty.SetValue(value); }
    }

    readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    public Property<bool> HelpEnabledProperty
    {
        get { return this._privateHelpEnabledProperty; }
    }
    public bool HelpEnabled
    {
        get { return HelpEnabledProperty.GetValue(); }
        set { HelpEnabledProperty.SetValue(value); }
    }

    readonly Property<string> _privateTimeTextProperty = new Property<string>();
    public Property<string> TimeTextProperty
    {
        get { return this._privateTimeTextProperty; }
    }
    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public void OnSpeedupClick()
    {
        if (_buildingData == null)
        {
            return;
        }

        // Build and upgrade jobs open the speed-up panel with the queue key; removal jobs use the
        // destroy key with the extra true argument.
        switch (_currentProcessType)
        {
            case ProcessType.building:
            case ProcessType.upgrade:
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.QueueKey);
                break;
            case ProcessType.destruction:
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.DestroyKey, true);
                break;
            default:
                break;
        }
    }

    public void OnCloseClick()
    {
        PanelManager.Back();
    }

    public void FreeBoostClick()
    {
        if (_buildingData == null)
        {
            return;
        }
        // Completes by queue key, or by destroy key for removal; when the kind is none the
        // building is null, so the guard above has already returned.
        switch (_currentProcessType)
        {
            case ProcessType.building:
            case ProcessType.upgrade:
                Core.Server.Building.Complete(_buildingData.CityId, _buildingData.QueueKey);
                break;
            case ProcessType.destruction:
                Core.Server.Building.DestroyComplete(_buildingData.CityId, _buildingData.DestroyKey);
                break;
            default: break;
        }
    }

	protected override void CreateControls()
	{
         // Set before base.CreateControls and the first UpdatePanel so that the first UpdateData
         // sees it.
         _firstRun = true;
        base.CreateControls();
        UpdatePanel();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();
		// Re-runs job selection and display on every frame.
		UpdatePanel();
	}

    void UpdatePanel()
    {
        // Data comes first so the visuals read the job and kind chosen in this same pass.
        UpdateData();
        UpdateVisualData();
    }

    void UpdateData()
    {
        var city = Core.Game.User.CurrentCity;
		// Keeps the current job while more than 0.1 seconds remain; with 5.0 seconds left it
		// returns here, and with 0.05 left it picks again from the queues.
		if(_buildingData != null && _buildingData.RemainingTime > 0.1f)
		{
			return;
		}

        if(city.BuildingsQueue.Count > 0)
        {
            // Takes the first key/value entry of the build queue; which entry that is depends on
            // the queue's enumeration order.
            _buildingData = Core.Game.User.CurrentCity.BuildingsQueue.First().Value;
            _currentProcessType = _buildingData.Level == 1 ? ProcessType.building : ProcessType.upgrade;
            TimerVisible = true;
            CompleteVisible = false;
            // In the same pass, UpdateVisualData replaces this full-time text with RemainingTime
            // unless the panel is being cleaned.
            TimeText = Helper.SecondsToString(_buildingData.Time);
        }
        else if(city.DestroyQueue.Count > 0)
        {
            // Removal leaves the timer flags and text to UpdateVisualData.
            _buildingData = Core.Game.User.CurrentCity.DestroyQueue.First().Value;
            _currentProcessType = ProcessType.destruction;
        }
        else
        {
            // Closes only on the first pass; a queue that empties later leaves the panel open with
            // kind none, shown as the complete state.
            if (_firstRun)
            {
                PanelManager.Back();
            }
            _buildingData = null;
            _currentProcessType = ProcessType.none;
        }
        _firstRun = false;
    }

    void UpdateVisualData()
    {
        // Writes no properties while the panel is being cleaned.
        if (IsPanelCleaning)
        {
            return;
        }
        if(_currentProcessType == ProcessType.none)
        {
			TimerVisible = false;
			CompleteVisible = true;
			return;
        }
        switch (_currentProcessType)
        {
            case ProcessType.building:
                Title = string.Format(Language.Message.ConstructingN, Language.Buildings.Name[_buildingData.Building.Id]);
				break;
            case ProcessType.upgrade:
                Title = string.Format(Language.Message.UpgradingNToLevelN, Language.Buildings.Name[_buildingData.Building.Id], _buildingData.Level);
				break;
			case ProcessType.destruction:
                Title = string.Format(Language.Message.RemovingBuilding, Language.Buildings.Name[_buildingData.Building.Id]);
				break;
        }
        Description = Language.Message.AtThisMomentThereAreAlreadyRunningProcessesYouCanPerformAnotherActionForGoldOrSpeedUpCurrentProcess;
		TimerVisible = true;
		CompleteVisible = false;
		TimeText = Helper.SecondsToString(_buildingData.RemainingTime);
		// Reads FreeBoostEnabled before the next line updates it, so it uses the previous frame's
		// value. Help needs no free finish, a non-removal job, an alliance with an id above 0, and
		// no existing help request.
		HelpEnabled = !FreeBoostEnabled && _currentProcessType != ProcessType.destruction && Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id > 0 && IsHelpAvailable;
		// With an allowance of 300, 120 seconds left enables free finish and 400 does not.
		FreeBoostEnabled = _buildingData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
    }

	public bool IsHelpAvailable
	{
		get
		{
			// Available when the user holds no construction help request for this queue key and
			// city; both callers reach this only with a building set.
			return !Core.Game.User.ContainsUserHelpRequest(
				APIDictionary.HelpType.Construction,
				_buildingData.QueueKey,
				_buildingData.CityId);
		}
	}

	public void HelpClick()
	{
		// Refuses removal jobs and jobs that already have a request; this matches HelpEnabled
		// except for the alliance and free-finish checks.
		if (_buildingData == null || _currentProcessType == ProcessType.destruction || !IsHelpAvailable)
			return;

		Core.Server.Alliance.RequestConstructHelp(_buildingData.CityId, _buildingData.QueueKey);
	}

}
