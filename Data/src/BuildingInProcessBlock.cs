/*
 * Shows one queued building job (construction, upgrade or removal) as a bound title, countdown and
 * completion flag, and sends the player's free-finish or speed-up choice to the server or the
 * speed-up panel. The constructor picks the job kind once, from the level and the city's destroy
 * queue, and fixes the title from that kind. Each late frame then refreshes the countdown text and
 * the free-finish flag from the held building's remaining time. UpdateData can swap the held
 * building, but it does not recompute the kind or the title.
 */
using EZData;
using APIDictionary = Braredex.Vikings.Server.API.Dictionary;

public class BuildingInProcessBlock : DynamicControl
{
    enum ProcessType
    {
        none,
        building,
        upgrade,
        destruction
    }

    public BuildingInProcessBlock(Data.BuildingData data) : base("BuildingsStorePanel/InfoBlock")
    {
        _buildingData = data;
        // Level 1 is treated as first construction and any higher level as an upgrade; for
        // example, Level 3 picks the upgrade title formatted with 3.
        _currentProcessType = _buildingData.Level == 1 ? ProcessType.building : ProcessType.upgrade;
        // A matching entry in the destroy queue overrides either choice, and the loop keeps
        // scanning after a match, which does not change the result.
        foreach (var item in Core.Game.User.CurrentCity.DestroyQueue)
        {
            if (item.Value == _buildingData)
            {
                _currentProcessType = ProcessType.destruction;
            }
        }
        // The constructor never sets the none kind, so one of these three titles is always
        // assigned.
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
    }

    Data.BuildingData _buildingData;
    /// <summary>
    /// The constructor overwrites this default before anything reads it.
    /// </summary>
    ProcessType _currentProcessType = ProcessType.building;

    #region Properties

    /// <summary>
    /// Each Property field is a bindable holder, and its plain wrapper reads and writes through
    /// GetValue and SetValue so bound UI sees changes.
    /// </summary>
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

	#endregion

	protected override void FrameLateUpdate()
	{
		base.FrameLateUpdate();
        // Runs on every late frame, so the countdown follows RemainingTime without a timer of its
        // own.
        TimeText = Helper.SecondsToString(_buildingData.RemainingTime);
        // Free finish turns on once the remaining time is under the free speed-up allowance; with
        // an allowance of 300, 240 seconds left enables it and 300 does not.
        FreeBoostEnabled = _buildingData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
		// A 0.1-second margin counts a small float remainder as done, and CompleteVisible is only
		// ever set to true here.
		if(_buildingData.RemainingTime <= 0.1f)
		{
			CompleteVisible = true;
		}
	}

    public void UpdateData(Data.BuildingData data)
    {
        // The same building is kept as is, while a different one replaces it; the kind and title
        // keep the constructor's values either way.
        if(_buildingData != null && _buildingData == data)
        {
            return;
        }
        _buildingData = data;
    }

    public void OnFreeBoostClick()
    {
        if(_buildingData == null)
        {
            return;
        }
        // Build and upgrade jobs are completed by queue key and removal by destroy key; none does
        // nothing.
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

    public void OnSpeedupClick()
    {
        if (_buildingData == null)
        {
            return;
        }

        switch (_currentProcessType)
        {
            case ProcessType.building:
            case ProcessType.upgrade:
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.QueueKey);
                break;
            case ProcessType.destruction:
                // Removal opens the speed-up panel with the destroy key and the extra true
                // argument, while build and upgrade pass only the queue key.
                PanelManager.ShowBuildingSpeedup(_buildingData.CityId, _buildingData.DestroyKey, true);
                break;
            default:
                break;
        }
    }
}
