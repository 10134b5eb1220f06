/*
 * Speedup panel for a recovery queue. It reads the remaining time from the recovery queue data and
 * sends item speedups to the recovery server API. When the server reports a successful speedup, it
 * refreshes the shared item list.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class HospitalSpeedupPanel : SpeedupPanel
{
    protected override float RemainingTime
    {
        get
        {
            var recoveryQueueData = DataHelper.GetRecoveryQueueData(this.Data.QueueKey);
            // A missing queue yields 0, which lets the base class close the panel.
            return recoveryQueueData != null ? recoveryQueueData.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Recovery.SuccessSpeedUp += RecoverySuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Recovery.SuccessSpeedUp -= RecoverySuccessSpeedUp;
        // After cleanup, tells the caller-supplied "function" handler whether the recovery queue
        // still exists. For example, it passes false once the queue has finished and its data is
        // gone.
        var dataByRecoveryQueueType = DataHelper.GetRecoveryQueueData(this.Data.QueueKey);
        var parameterHandler = this.Data.Get<ParameterHandler<bool>>("function");
        if (parameterHandler != null)
        {
            if (dataByRecoveryQueueType == null)
            {
                parameterHandler(false);
            }
            else
            {
                parameterHandler(true);
            }
        }
    }

    private void RecoverySuccessSpeedUp(UpdateTypes type, RecoveryEventData data)
    {
        UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        var speedupBlock = new HospitalSpeedupBlock();
        _background.AddChild(speedupBlock);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        Core.Server.Recovery.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }
}
