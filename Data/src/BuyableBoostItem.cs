/*
 * Boost card whose Use first asks for confirmation when DataHelper.HasToReActiveBoost is true,
 * running the base Use from the dialog's callback. BuyAndUse sets a flag so the next Use skips
 * that check and clears the flag.
 */
#region

using Braredex.Vikings.Server.API.Dictionary;

#endregion

internal class BuyableBoostItem : ResourceItem
{
    private bool _isBuyAndUse;

    public BuyableBoostItem() : base("GameItem")
    {
    }

    public override void Use()
    {
        if (!_isBuyAndUse)
        {
            var boostType = DataHelper.ItemTypeToBoostType(Item.Type);
            if (DataHelper.HasToReActiveBoost(Item))
            {
                PanelManager.ShowActivateBoostDialog(Item, boostType, () => base.Use());
                SoundManager.Instance.PlaySoundByName("click_base");
                return;
            }
        }

        _isBuyAndUse = false;
        base.Use();
    }

    public override void BuyAndUse()
    {
        _isBuyAndUse = true;
        base.BuyAndUse();
    }
}
