/*
 * Lists VipItem controls in a vertical ListBox, one per dictionary item whose type matches the one
 * stored in Data under "itemType", sorted by SortId. Using a non-money item sends UseItem for the
 * current city. The control watches VIP status and goes back once the level differs from the one
 * read at creation. Clean unsubscribes and returns the BaseItem children to the pool.
 */
using System.Collections.Generic;

public class VipItemsContent : DynamicControl
{
    private ListBox _list;
    private int _vipLevel;
	
	public VipItemsContent()
		: base("EmptyControlWithBackground")
	{
		_layoutType = LayoutType.Vertical;
	}

	public override Point PreferableSize
	{
		get { return new Point(768, 0, 0); }
	}

    public void RebuildItems(Braredex.Vikings.Server.API.Dictionary.ItemGroup group)
    {
        // Old children are hidden but not removed before new ones are added; both steps run
        // between LockUpdate(true) and LockUpdate(false), and the list then scrolls back to the
        // top.
        LockUpdate(true);
        HideAll();
        FillItems();
        LockUpdate(false);
        _list.ScrollToPosition(0);
    }

    public override void Clean()
    {
        Core.Game.VipStatusManager.Changed -= VipStatusChangedHandler;
        SaveItemsToPool();
        base.Clean();
    }

    private void SaveItemsToPool()
    {
        _list.AddChildsToPool<BaseItem>();
        _list.CleanChilds();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild(new VBorderSpacingControl(17));

        _list = AddChild<ListBox>();
        _list.DecelerationAmount = 0.79f;
        _list.ListDirection = global::UIListBox.ListDirection.TopToBottom;
        _list.Anchor = HorizontalAnchor.Center; 
        _vipLevel = Core.Game.User.VipStatusData.Id;

        Core.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    private void VipStatusChangedHandler(VipStatusData data)
    {
        // Created at level 2, a change to level 3 calls Back, while a Changed event still at level
        // 2 does nothing.
        if (_vipLevel != data.Id) { PanelManager.Back(); }
    }

    private void FillItems()
    {
        _list.AllowScroll = true;
        var type = Data.Get<Braredex.Vikings.Server.API.Dictionary.ItemType>("itemType");
        var items = new List<DictionaryInfo.Item>();

        foreach (var pair in Core.Game.Dictionary.Items)
        {
            if (pair.Value.Type != type)
            {
                continue;
            }
            items.Add(pair.Value);
        }
        // Ascending SortId by subtraction: 5 against 3 compares as 2, so 3 comes first.
        items.Sort((def1, def2) => def1.SortId - def2.SortId);
        for (int i = 0, size = items.Count; i < size; i++)
        {
            var item = items[i];
            // Items the user doesn't own are skipped only when their AccessType is None; owned
            // items are always listed.
            if (DataHelper.GetUserItem(item.Id) == null && item.AccessType == Braredex.Vikings.Server.API.Dictionary.ItemAccessTypes.None)
            {
                continue;
            }
            var vipItem = new VipItem(item.Type, item.Id);
            vipItem.UseClick += ItemUseClickHandler;
            _list.AddChild(vipItem);
            vipItem.SetItem(item);
        }
    }

    private void HideAll()
    {
        for (var i = 0; i < _list.ChildCount; i++)
        {
            var child = _list.GetChild(i);
            child.Visible = false;
            var vipItem = child as VipItem;
            if (vipItem != null)
            {
                vipItem.SetItem(null);
            }
        }
    }

    private void ItemUseClickHandler(BaseItem.UseItemData data)
    {
        // Money uses return here without any action.
        if (data.Money)
        {
            return;
        }

        SoundManager.Instance.PlaySoundByName("apply_subject", "");
        Core.Server.Item.UseItem(Data.CityId, data.Item.Id);
        if (data.Item.Type == Braredex.Vikings.Server.API.Dictionary.ItemType.VipAccount)
        {
            PanelManager.Back();
        }
    }
}
