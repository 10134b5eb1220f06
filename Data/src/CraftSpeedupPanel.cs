/*
 * Speedup panel for an entry in the user's craft queue. Remaining time is read from that queue by
 * the panel's queue key, using an item sends a craft speedup request, and a successful craft
 * speedup refreshes the scroll.
 */
using Data;

public class CraftSpeedupPanel : SpeedupPanel
{
    public CraftSpeedupPanel()
    {
    }

    protected override float RemainingTime
    {
        get
        {
            // A key absent from the craft queue gives zero remaining time.
            CraftData data = Core.Game.User.CraftQueue.ContainsKey(this.Data.QueueKey) ? Core.Game.User.CraftQueue[this.Data.QueueKey] : null;
            return data != null ? data.RemainingTime : 0;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Craft.SuccessSpeedUp += this.CraftSuccessSpeedUp;
    }

    public override void Clean()
    {
        base.Clean();
        Core.Server.Craft.SuccessSpeedUp -= this.CraftSuccessSpeedUp;
    }

    private void CraftSuccessSpeedUp(UpdateTypes type, CraftEventData data)
    {
        this.UpdateScroll();
    }

    protected override void AddSpeedupBlock()
    {
        CraftSpeedupBlock blockCraft = new CraftSpeedupBlock();
        _background.AddChild(blockCraft);
    }

    protected override void UseClickHandler(BaseItem.UseItemData data)
    {
        Core.Server.Craft.SpeedupCraft(this.Data.CityId, this.Data.QueueKey, data.Item.Id, data.Money);
        // The result is set true once the request is sent, not after the server answers.
        data.Result = true;
    }
}
