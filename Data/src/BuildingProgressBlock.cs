/*
 * Shows progress of a queued construction, upgrade or demolition of the building stored under
 * "buildingData". BuildingsUpdated finds the queue or destroy entry, hides the block when there is
 * neither, and sets _queueData and the mode flags. The title and every click handler depend on
 * those flags. UpdateProgressTime derives the remaining time text, the progress fraction and
 * whether free completion or alliance help is offered. CancelClick opens one confirmation at a
 * time, and on Yes listens once for the server's wait events to play a sound.
 */
using DictionaryInfo;
using System;
using static Language;

public class BuildingProgressBlock : ProgressBlock
{
    /// <summary>
    /// True for queue entries (construction or upgrade) and false for demolition; it chooses
    /// between QueueKey and DestroyKey.
    /// </summary>
    private bool _isUpgrade;
    /// <summary>
    /// True only when the queued entry targets level 1.
    /// </summary>
    private bool _isConstruct;
    private Data.BuildingData _queueData;
	/// <summary>
	/// Stops a second confirmation from opening; BuildingsUpdated also reads it to dismiss the
	/// dialog when the task ends.
	/// </summary>
	private bool _isCancelDialog;
    public BuildingProgressBlock()
        : base("Blocks/Progress")
    {
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        if (Data == null || IsPanelCleaning)
            return;

        var buildingData = Data.Get<Data.BuildingData>("buildingData");
        if (buildingData == null)
        {
            Visible = false;
            return;
        }

        var queueData = DataHelper.GetQueueBuilding(buildingData.Key, Data.CityId);
        var destroyData = DataHelper.GetDestroyBuilding(buildingData.Key, Data.CityId);

        // If the task finishes while the confirmation is open, the dialog is dismissed and the
        // flag cleared.
        if (queueData == null && destroyData == null && _isCancelDialog)
        {
            PanelManager.Back();
            _isCancelDialog = false;
        }
        // If the building record itself is gone, every panel closes.
        if (DataHelper.GetBuildingData(buildingData.Key, Data.CityId) == null)
        {
            PanelManager.CloseAll();
            return;
        }

        Visible = queueData != null || destroyData != null;
        if (!Visible)
            return;

        if (queueData != null)
        {
            _queueData = queueData;
            _isUpgrade = true;
            // A queued target of level 1 means construction; a higher level means an upgrade to
            // that level.
            if (_queueData.Level == 1)
            {
                Title = BuildingInfo.BuildingsConstructionInProgress;
                _isConstruct = true;
            }
            else
            {
                Title = string.Format(SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel,
                    Buildings.Name[buildingData.Building.Id].Value, _queueData.Level);
                _isConstruct = false;
            }
        }
        else
        {
            _queueData = destroyData;
            _isUpgrade = false;
            _isConstruct = false;
            Title = BuildingInfo.BuildingsRemovalInProgress;
        }

        Description = BuildingInfo.ProgressOfPerformance;
    }

    protected override void UpdateProgressTime()
    {
        if (_queueData == null)
            return;
        // Free completion is offered once remaining time drops below the free speedup threshold.
        FreeBoostEnabled = _queueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
        TimeLeft = Helper.SecondsToString(_queueData.RemainingTime, " ");
        // Elapsed share of the total, for example 450 elapsed of 600 total.
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
        // Help is offered only without free completion, with no help already requested, and while
        // the user is in an alliance with an id above 0.
        HelpEnabled = !FreeBoostEnabled && IsHelpAvailable
                      && Core.Game.User.Alliance != null
                      && Core.Game.User.Alliance.Id > 0;
    }

    public override void CancelClick()
    {
        base.CancelClick();
        if (_isCancelDialog)
            return;
        _isCancelDialog = true;
        PanelManager.OpenAlertDialog(
            new PanelManager.AlertDialogData
            {
                Caption = Description,
                Text = _isUpgrade
                    ? _isConstruct
                        ? Message.YouSureYouWantToCancelConstructionOfBuilding
                        : Message.YouSureYouWantToCancelImprovementOfBuilding
                    : Message.YouSureYouWantToCancelDemolitionOfBuilding,
                YesText = Common.Yes,
                NoText = Common.Noo,
                NoAction = delegate
                {
                    _isCancelDialog = false;
                    SoundManager.Instance.PlaySoundByName("window_close", false);
                    PanelManager.Back();
                },
                YesAction = delegate
                {
                    // Sends the cancel by the key matching the mode, then clears _queueData so
                    // UpdateProgressTime stops updating.
                    _isCancelDialog = false;
                    if (_isUpgrade)
                    {
                        Core.Server.Building.Cancel(Data.CityId, _queueData.QueueKey);
                    }
                    else
                    {
                        Core.Server.Building.DestroyCancel(Data.CityId, _queueData.DestroyKey);
                    }
                    _queueData = null;
                    PanelManager.Back();
					// Subscribed after the request so the next wait event reports the cancel.
					Server.BasePlugin.Waiting += WaitCancelCommandHandler;
                },
                CloseAction = delegate
				{
    				// Closing the dialog any other way only clears the flag.
    				_isCancelDialog = false;
				}
            });
    }

	/// <summary>
	/// Removes itself on the first event, whatever it is, so the sound plays only if that first
	/// event is End.
	/// </summary>
	private void WaitCancelCommandHandler(string message, CommandWaitingType command, int error)
	{
		Server.BasePlugin.Waiting -= WaitCancelCommandHandler;
        if (command != CommandWaitingType.End)
            return;
		SoundManager.Instance.PlaySoundByName("action_canceled");
	}

    /// <summary>
    /// Opens the speedup panel with the key for the mode; the last argument is true for demolition.
    /// </summary>
    public override void BoostClick()
    {
        base.BoostClick();
        if (_isUpgrade)
        {
            PanelManager.ShowBuildingSpeedup(Data.CityId, _queueData.QueueKey, false);
        }
        else
        {
            PanelManager.ShowBuildingSpeedup(Data.CityId, _queueData.DestroyKey, true);
        }
    }

    /// <summary>
    /// Asks the server to finish the task at once, by queue key or destroy key.
    /// </summary>
    public override void FreeBoostClick()
    {
        base.FreeBoostClick();
        if (_isUpgrade)
        {
            Core.Server.Building.Complete(Data.CityId, _queueData.QueueKey);
        }
        else
        {
            Core.Server.Building.DestroyComplete(Data.CityId, _queueData.DestroyKey);
        }
    }

    /// <summary>
    /// False for demolition, with no entry or with no user; otherwise true unless a construction
    /// help request already exists for this queue key and city.
    /// </summary>
    public override bool IsHelpAvailable
    {
        get
        {
            if (!_isUpgrade
                || _queueData == null
                || Core.Game.User == null)
            {
                return false;
            }
            return !Core.Game.User.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.ConstructionUpgrade, _queueData.QueueKey, _queueData.CityId);
        }
    }

    /// <summary>
    /// Requests alliance help using the queued entry's city and queue key.
    /// </summary>
    public override void HelpClick()
    {
        Core.Server.Alliance.RequestConstructHelp(_queueData.CityId,_queueData.QueueKey);
    }
}
