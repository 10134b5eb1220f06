/*
 * Lists, in a scroll, the user's active boost of the type stored under "BoostType", if one exists,
 * followed by the dictionary items of the matching item type as buyable entries. A non-money use
 * sends a use request and subscribes to the server plugin's Waiting event. The handler stops
 * listening on the first non-Default command, and only on End does it rebuild the list one frame
 * later. Refills are skipped while BuyableItem.WaitingForUse is set.
 */
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API.Dictionary;

public class BoostShopPanelContent : DynamicControl
{
    #region Fields

    private Scroll _scroll;

    #endregion

    #region Constructors

    public BoostShopPanelContent() : base("EmptyControlWithBackground")
    {
    }

    #endregion

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _scroll = new Scroll();
        AddChild(new VBorderSpacingControl(15));
        AddChild(_scroll);
        AddChild(new VBorderSpacingControl(11));

        FillContent();
    }

    #region Private methods

    private void FillContent()
    {
        Core.LogVerbose("Boost shop: fill content: waiting={0}", BuyableItem.WaitingForUse);

        // While a use is pending the existing list is left untouched, with no clearing and no
        // reset of the position.
        if (BuyableItem.WaitingForUse)
        {
            return;
        }

        _scroll.CleanChilds();
        _scroll.ResetPosition();

        BoostType type = Data.Get<BoostType>("BoostType");
        Data.BoostData boost;

        // Only whether the key exists matters; the boost value is not read.
        if (Core.Game.User.Boosts.TryGetValue(type, out boost))
        {
            _scroll.AddChild(new ActiveBoostItem(type));
        }

        if(Core.Game.Dictionary != null)
        {
            IEnumerable<DictionaryInfo.Item> items = Core.Game.Dictionary.Items.Select(i => i.Value).Where(i=> i.Type == DataHelper.BoostTypeToItemType(type));

            foreach (DictionaryInfo.Item all in items)
            {
                // VIP-only items appear only when the user already holds an item with that id; all
                // other access types are always listed.
                if(all.AccessType == Braredex.Vikings.Server.API.Dictionary.ItemAccessTypes.VipOnly && !Core.Game.User.Items.ContainsKey(all.Id))
                {
                    continue;
                }

                var boostItem = new BuyableBoostItem();
                boostItem.SetItem(all);
                boostItem.UseClick += ItemUseClickHandler;
                // Every listed entry starts in the resource state.
                boostItem.State = BaseItem.RESOURCE_STATE;

                _scroll.AddChild(boostItem);
            }
        }
        Update();
    }

    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        // Money uses stop here; only non-money uses reach ForceUse.
        if (data.Money)
        {
            return;
        }

        ForceUse(data.Item);
    }

    private void ForceUse(DictionaryInfo.Item item)
    {
        SoundManager.Instance.PlaySoundByName("acceleration");

        // Requests a single use (count 1) of the item by id, and then waits on the plugin's
        // Waiting events for the outcome.
        Core.Server.Item.UseItem(1, item.Id);
        Server.BasePlugin.Waiting += WaitUseCommandHandler;
    }

    private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
    {
        if (command == CommandWaitingType.Default)
        {
            // Default commands leave the handler subscribed and wait for the next event.
            return;
        }

        // Any other command ends the wait. Only End refreshes the list, and the refresh is
        // deferred one frame.
        Server.BasePlugin.Waiting -= WaitUseCommandHandler;

        if (command != CommandWaitingType.End)
        {
            return;
        }

        Helper.Wait1Frame(FillContent);
    }

    #endregion
}
