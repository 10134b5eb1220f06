/*
 * Shows the progress of the first entry in a city's unit training queue, with cancel and speed-up
 * actions. UnitsUpdated caches that entry in _queueData and sets the title and button texts.
 * UpdateProgressTime turns the cached entry into a countdown string and a completed fraction. Both
 * methods first call Visibility, which hides the block when there is no bound data or the queue is
 * empty. When the block sits in a BuildingPanel and the queue is empty, Visibility also switches
 * that panel to tab 1. Cancel asks for confirmation before it deletes the queue entry on the
 * server.
 */
using System.Linq;

internal class BarrackTrainingProgressBlock : ProgressBlock
{
    /// <summary>
    /// Set by UnitsUpdated from the first queue entry, then read by the progress, cancel and boost
    /// paths.
    /// </summary>
    private Data.UnitData _queueData;

    public BarrackTrainingProgressBlock() : base("BuildingsPanel/Barrack/Train/BarrackUnitTrainProgressBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 206); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        UnitsUpdated();
    }

    public override void CancelClick()
    {
        base.CancelClick();
        
        string yesBtnLabel = Language.Common.Yes;

        PanelManager.OpenAlertDialog(PanelCaption,
                                     Language.Message.YouSureYouWantToCancelTrainingOfWarriors,
                                     () =>
                                     {
                                         PanelManager.Back();
                                         // The confirmation dialog is closed first, then the
                                         // delete is sent for the cached entry's queue key.
                                         Core.Server.Unit.DeleteQueue(Data.CityId, _queueData.QueueKey);
                                     },
                                     yesBtnLabel,
                                     () =>
                                     {
                                         SoundManager.Instance.PlaySoundByName("window_close", false);
                                         PanelManager.Back();
                                     }, Language.Common.Noo, false);
    }

    public override void BoostClick()
    {
        base.BoostClick();
        PanelManager.ShowUnitTrainingSpeedup(Data.CityId, _queueData.QueueKey);
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();

        if (!Visibility())
        {
            return;
        }

        if (_queueData == null)
        {
            return;
        }

        TimeLeft = Helper.SecondsToString(_queueData.RemainingTime);
        ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        if (!Visibility())
        {
            return;
        }

        CityData city = Core.Game.User.GetCity(Data.CityId);
        // First() would throw on an empty queue, but Visibility has already returned false in that
        // case, so at least one entry exists here.
        _queueData = city.UnitsQueue.First().Value;
        // The localized Training text acts as the format string, and the coloured count with
        // separators fills its placeholder; Description below uses the same text unformatted.
        Title = string.Format("[E4BB5A]" + Language.Barracks_Dialog.Training + "[-]",
            "[FFE49C]" + Helper.FormatNumberWithSeparator(_queueData.Count, 0) + "[-]");
        Description = Language.Barracks_Dialog.Training;
        CancelButtonText = Language.Common.Cancel;
        BoostButtonText = Language.Common.SpeedUp;
    }

    private bool Visibility()
    {
        if (Data == null)
        {
            Visible = false;
            return false;
        }

        CityData city = Core.Game.User.GetCity(Data.CityId);
        // A non-empty queue makes the block visible without touching the parent's tab.
        if (city.UnitsQueue.Count != 0)
        {
            Visible = city.UnitsQueue.Count != 0;
            return Visible;
        }

        if (!(ParentPanel is BuildingPanel))
        {
        Visible = city.UnitsQueue.Count != 0;
        return Visible;
        }

        // With an empty queue inside a BuildingPanel, the panel is switched to tab 1 before the
        // block hides itself.
        var panel = ParentPanel as BuildingPanel;
        panel.SetTab(1);

        Visible = city.UnitsQueue.Count != 0;

        return Visible;
    }
}
