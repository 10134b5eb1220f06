/*
 * Two progress rows for the hospital's warrior recovery queue. Both refresh a coloured title with
 * the queued unit count, the time left and the completed share, all taken from the queue entry
 * named by Data.QueueKey. The over variant also handles cancelling: it hides other views through
 * its visibility events while a confirmation dialog is open, and on confirm it sends the cancel
 * request and waits for the server's end notice to play a sound. While the dialog is open it also
 * listens for queue removals, so the dialog closes if the entry disappears.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

internal class HospitalOverProgressBlock : ProgressBlock
{
    public HospitalOverProgressBlock() : base("BuildingsPanel/Hospital/HospitalOverProgressBlock")
    {
    }

    /// <summary>
    /// Raised with false when a dialog covers this block and with true when the dialog closes.
    /// Subscribers decide what to hide.
    /// </summary>
    public event ParameterHandler<bool> VisibilityHandler;


    public event ParameterHandler<bool> AnimationEffectVisibilityHandler;

    public override Point PreferableSize
    {
        get { return new Point(768, 240); }
    }

    private int _unitsNumber;

    public override void BoostClick()
    {
        base.BoostClick();

        PanelManager.ShowHospitalSpeedup(Data.CityId, Data.QueueKey, AnimationEffectVisibilityHandler);
        if (VisibilityHandler != null)
        {
            AnimationEffectVisibilityHandler.Invoke(false);
        }
    }

    public override void CancelClick()
    {
        base.CancelClick();

        if (VisibilityHandler != null)
        {
            VisibilityHandler.Invoke(false);
        }
        if (VisibilityHandler != null)
        {
            AnimationEffectVisibilityHandler.Invoke(false);
        }

        string yes = Language.Common.Yes;

        PanelManager.OpenAlertDialog(Language.Message.Attention,
            Language.Message.IfInterruptProcessOfRecoveryOfWarriorsSpentResourcesWontBeRefundedYouSureYouWantToDoThis,
            () =>
            {
                if (VisibilityHandler != null)
                {
                    VisibilityHandler.Invoke(true);
                }
                if (VisibilityHandler != null)
                {
                    AnimationEffectVisibilityHandler.Invoke(true);
                }

                Core.Server.Recovery.CancelRecover(Data.CityId, Data.QueueKey);
                PanelManager.Back();

                // Subscribed only after the cancel request is sent. The handler detaches itself on
                // its first call.
                Server.BasePlugin.Waiting += WaitCancelCommandHandler;
            },
            yes,
            () =>
            {
                if (VisibilityHandler != null)
                {
                    VisibilityHandler.Invoke(true);
                    AnimationEffectVisibilityHandler.Invoke(true);
                }

                SoundManager.Instance.PlaySoundByName("window_close");

                PanelManager.Back();
            },
            Language.Common.Noo, false);

        // The queue listener added on the next line is removed only when the alert is cleaned, so
        // it lives exactly as long as the dialog.
        PanelManager.Instance.GetPanelByType(typeof(AlertDialog)).Cleaned += AlertCleanedHandler;
        Core.Game.UnitsManager.RecoveryQueueChanged += RecoveryQueueChangedHandler;
    }

    private void WaitCancelCommandHandler(string message, CommandWaitingType command, int error)
    {
        Server.BasePlugin.Waiting -= WaitCancelCommandHandler;
        // Any waiting notice unsubscribes the handler, but the sound plays only for the End stage.
        if (command != CommandWaitingType.End) { return; }
        SoundManager.Instance.PlaySoundByName("action_canceled", "\0");
    }

    private void RecoveryQueueChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // Only removals matter here. If the entry goes away while the alert is still open, the
        // code backs out of the dialog and cleans it.
        if (type != UpdateTypes.Remove) { return; }
        var panel = PanelManager.Instance.GetPanelByType(typeof(AlertDialog));
        if (panel == null) { return; }

        if (VisibilityHandler != null)
        {
            VisibilityHandler.Invoke(true);
        }

        PanelManager.Back();
        panel.Clean();
    }

    private void AlertCleanedHandler()
    {
        Core.Game.UnitsManager.RecoveryQueueChanged -= RecoveryQueueChangedHandler;
    }

    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        // Returns early until Data is assigned, or while the queue entry is missing, so the
        // previous texts stay on screen.
        if (Data == null) { return; }
        var recoveryData = DataHelper.GetRecoveryQueueData(Data.QueueKey);
        if (recoveryData == null) { return; }

        // The language string is a format string with one placeholder that receives the formatted
        // count. The bracketed hex codes are colour tags that wrap each part, and [-] ends each
        // colour.
        Title = string.Format("[E4BB5A]" + Language.Lazaret_Dialog.RecoveringWarriors + "[-]",
            "[FFE49C]" + Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId)) + "[-]");
        TimeLeft = Helper.SecondsToString(recoveryData.RemainingTime, " ");
        ScrollValue = (recoveryData.TotalTime - recoveryData.RemainingTime)/recoveryData.TotalTime;
    }


}

internal class HospitalUnderProgressBlock : ProgressBlock
{
    public HospitalUnderProgressBlock() : base("BuildingsPanel/Hospital/HospitalUnderProgressBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 240); }
    }

    /// <summary>
    /// Performs the same title, time and fraction refresh as the over variant. This variant adds no
    /// click handling of its own.
    /// </summary>
    protected override void UpdateProgressTime()
    {
        base.UpdateProgressTime();
        if (Data == null) { return; }
        var recoveryData = DataHelper.GetRecoveryQueueData(Data.QueueKey);
        if (recoveryData == null) { return; }

        Title = string.Format("[E4BB5A]" + Language.Lazaret_Dialog.RecoveringWarriors + "[-]",
            "[FFE49C]" + Helper.FormatNumberWithSeparator(DataHelper.GetRecoveryQueueUnitsNumber(Data.CityId)) + "[-]");
        TimeLeft = Helper.SecondsToString(recoveryData.RemainingTime, " ");
        ScrollValue = (recoveryData.TotalTime - recoveryData.RemainingTime) / recoveryData.TotalTime;
    }
}
