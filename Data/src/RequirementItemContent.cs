/*
 * Lists items of the "itemType" from the panel data, sorted by SortId. While the panel is open it
 * listens for item changes. When the user's count of "requiredItemId" reaches "requiredQuantity",
 * the panel goes back. The subscription is made in CreateControls and removed in Clean.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;


internal class RequirementItemContent : DynamicControl
{
    private ListBox _list;


    public RequirementItemContent() : base("EmptyControlWithBackground")
    {
        this._layoutType = LayoutType.Vertical;
    }


    public override Point PreferableSize
    {
        get { return new Point(768); }
    }


    /// <summary>
    /// Updates are locked while the existing rows are hidden and detached from their items.
    /// FillItems then appends fresh rows, and the list scrolls back to the top.
    /// </summary>
    public void RebuildItems(ItemGroup group)
    {
        this.LockUpdate(true);
        this.HideAll();
        this.FillItems();
        this.LockUpdate(false);
        this._list.ScrollToPosition(0);
    }

    public override void Clean()
    {
        Core.Game.ItemManager.ItemsChanged -= this.ItemsChangedHandler;
        this._list.CleanChilds();
        base.Clean();
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        this.AddChild(new VBorderSpacingControl(17));

        this._list = this.AddChild<ListBox>();
        this._list.DecelerationAmount = 0.79f;
        this._list.ListDirection = UIListBox.ListDirection.TopToBottom;
        this._list.Anchor = HorizontalAnchor.Center;
        Core.Game.ItemManager.ItemsChanged += this.ItemsChangedHandler;
    }

    private void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        int quantity = this.Data.Get<int>("requiredQuantity");
        // A quantity of -1 means there is no target to watch.
        if (quantity == -1)
            return;
        int itemId = this.Data.Get<int>("requiredItemId");
        var uItem = DataHelper.GetUserItem(itemId);
        if (uItem == null)
        {
            return;
        }
        // Example: required 5, owned 5, so PanelManager.Back closes this panel.
        if (uItem.Count >= quantity)
        {
            PanelManager.Back();
        }
    }

    private void FillItems()
    {
        this._list.AllowScroll = true;
        var type = this.Data.Get<ItemType>("itemType");
        var aviable = new List<DictionaryInfo.Item>();
        foreach (var item in Core.Game.Dictionary.Items)
        {
            if (item.Value.Type != type)
                continue;
            aviable.Add(item.Value);
        }
        // Sorts ascending by SortId, so items with SortId 2 and 5 appear in that order.
        aviable.Sort((def1, def2) => def1.SortId - def2.SortId);
        for (var i = 0; i < aviable.Count; ++i)
        {
            var itemData = aviable[i];
            // Items with Old access are listed only when the user already owns one.
            if (DataHelper.GetUserItem(itemData.Id) == null && itemData.AccessType == ItemAccessTypes.Old)
                continue;
            var item = new ShopItem("GameItem");
            this._list.AddChild(item);
            item.SetItem(itemData);
            item.LoadImage();
        }
    }

    private void HideAll()
    {
        for (var i = 0; i < this._list.ChildCount; i++)
        {
            var child = this._list.GetChild(i);
            child.Visible = false;
            var item = child as ShopItem;
            if (item != null)
                item.SetItem(null);
        }
    }
}
