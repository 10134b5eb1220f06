/*
 * Speedup panel for a unit training queue. Remaining time comes from the unit queue data for the
 * city and queue key, and using an item sends a unit speedup. A successful speedup refreshes the
 * suitable-item marks.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class UnitTrainingSpeedupPanel : SpeedupPanel
{
    public event EmptyHandler Created;

    protected override float RemainingTime
    {
        get
        {
            var unitQueueData = DataHelper.GetUnitQueueData(Data.CityId, Data.QueueKey);
            return unitQueueData != null ? unitQueueData.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Unit.SuccessSpeedUp += UnitsSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Unit.SuccessSpeedUp -= UnitsSuccessSpeedUp;
        // Created is raised during cleanup, after the base cleanup and the unsubscription, and
        // only when it has listeners.
        if (Created != null)
        {
            Created.Invoke();
        }
    }

    private void UnitsSuccessSpeedUp(UpdateTypes type, UnitEventData data)
    {
        UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        var speedupBlock = new UnitTrainingSpeedupBlock();
        _background.AddChild(speedupBlock);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        Core.Server.Unit.Speedup(Data.CityId, Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }
}
