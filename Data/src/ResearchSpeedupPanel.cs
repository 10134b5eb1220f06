/*
 * Speedup panel for a research queue. Remaining time comes from the research queue data, and using
 * an item sends a research speedup by queue key with no city id. A successful speedup refreshes
 * the suitable-item marks.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchSpeedupPanel : SpeedupPanel
{
    protected override float RemainingTime
    {
        get
        {
            var researchQueueData = DataHelper.GetResearchQueueData(this.Data.QueueKey);
            return researchQueueData != null ? researchQueueData.RemainingTime : 0f;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Research.SuccessSpeedUp += ResearchSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Research.SuccessSpeedUp -= ResearchSuccessSpeedUp;
    }

    private void ResearchSuccessSpeedUp(UpdateTypes type, ResearchEventData data)
    {
        UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        var speedupBlock = new ResearchSpeedupBlock();
        _background.AddChild(speedupBlock);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        // Result is set right after sending, before any server reply arrives; the list is
        // refreshed later by ResearchSuccessSpeedUp.
        Core.Server.Research.SpeedUp(Data.QueueKey, data.Item.Id, data.Money);
        data.Result = true;
    }
}
