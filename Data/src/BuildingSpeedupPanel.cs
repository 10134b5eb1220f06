/*
 * Speedup panel for a building queue entry, covering both construction and demolition through the
 * boolean "isDestroy" in the panel data. That flag picks which queue the remaining time is read
 * from and which server speedup request is sent when an item is used. A successful building
 * speedup refreshes the scroll.
 */
using Data;

public class BuildingSpeedupPanel : SpeedupPanel
{
    public BuildingSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            bool isDestroy = this.Data.Get<bool>("isDestroy");
            BuildingData data = isDestroy ? DataHelper.GetBuildingDestroyData(this.Data.QueueKey, this.Data.CityId) : DataHelper.GetBuildingQueueData(this.Data.QueueKey, this.Data.CityId);
            // A missing queue entry reports zero remaining time.
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Paired with the removal in Clean, so the handler is attached only while the panel's
        // controls exist.
        Core.Server.Building.SuccessSpeedUp += this.BuildingSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Building.SuccessSpeedUp -= this.BuildingSuccessSpeedUp;
    }

    private void BuildingSuccessSpeedUp(UpdateTypes type, BuildingEventData data)
    {
        this.UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        BuildingSpeedupBlock blockConstructiion = new BuildingSpeedupBlock();
        _background.AddChild(blockConstructiion);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        if (this.Data.Get<bool>("isDestroy"))
        {
            Core.Server.Building.DestroySpeedUp(this.Data.CityId, this.Data.QueueKey, data.Item.Id, data.Money);
        }
        else
        {
            Core.Server.Building.SpeedUp(this.Data.CityId, this.Data.QueueKey, data.Item.Id, data.Money);
        }

        // Marked as handled as soon as the request is sent, without waiting for the server reply.
        data.Result = true;
    }
}
