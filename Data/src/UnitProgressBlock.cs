/*
 * Shows training progress for the unit type named by unitId in the bound data, with cancel and
 * speed-up actions. UnitsUpdated looks up that unit's queue entry and hides the block when there
 * is none. UpdateProgressTime turns the cached entry into a countdown and a completed fraction.
 * _dialogVisible tracks the cancel confirmation, so a second cancel click does not open another
 * dialog. If training disappears while that dialog is open, the dialog is closed through
 * PanelManager.Back.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class UnitProgressBlock : ProgressBlock
{
    private Data.UnitData _queueData;
    /// <summary>
    /// True while the cancel confirmation is open; either answer clears it, and so does the queue
    /// entry disappearing.
    /// </summary>
    private bool _dialogVisible;

    public UnitProgressBlock() : base("Blocks/Progress")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 322); }
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        UnitId id = Data.Get<UnitId>("unitId");
        // NONE leaves visibility and the cached entry as they were.
        if (id == UnitId.NONE)
        {
            return;
        }

        DictionaryInfo.Unit unit = Core.Game.Dictionary.Units[id];
        if (unit == null)
        {
            Visible = false;
            return;
        }

        _queueData = DataHelper.GetUnitQueueData(Data.CityId, id);
        Visible = _queueData != null;
        if (!Visible)
        {
            if (_dialogVisible)
            {
                PanelManager.Back();
            }

            _dialogVisible = false;
            return;
        }

        if (_queueData != null)
        {
            // The format fills in the unit's name and the queued count.
            Description = string.Format(Language.SpeedUpProcess_Dialog.TrainingWarriorInProgress,
                unit.Name,
                _queueData.Count);
        }
    }

    protected override void UpdateProgressTime()
    {
        if (_queueData == null)
        {
            return;
        }

        TimeLeft = Helper.SecondsToString(_queueData.RemainingTime);
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
    }

    public override void CancelClick()
    {
        if (_dialogVisible)
        {
            return;
        }

        _dialogVisible = true;

      string yesBtnLabel = Language.Common.Yes;
      
      PanelManager.OpenAlertDialog(PanelCaption,
                                    Language.Message.YouSureYouWantToCancelTrainingOfWarriors,
                                    () => 
                                    {
                                      _dialogVisible = false;
                                      PanelManager.Back();
                                      Core.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
                                    },
                                    yesBtnLabel,
                                    () =>
                                    {
                                      _dialogVisible = false;
                                      SoundManager.Instance.PlaySoundByName("window_close", false);
                                      PanelManager.Back();                                      
                                    }, Language.Common.Noo, false);
    }

    public override void BoostClick()
    {
        PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
    }
}
