/*
 * Runs the item shop: a horizontal pair of shop tabs (store versus the player's own items), a row
 * of item-group tabs and a content area. Selections are stored in the panel data under "shopTab"
 * and "groupTab", so a reused panel can restore them in Reset. Every tab change calls
 * RebuildItems, which passes the content the chosen view and group. Closing from inside the
 * content detaches the close handler and goes back.
 */
using Braredex.Vikings;
using Braredex.Vikings.Server.API.Dictionary;

public class ItemShopPanel : CaptionPanel
{
	private Tabs _shopTabs;
	private ItemTabsContainer _tabsContainer;
	private ItemShopContent _itemShopContent;

	public ItemShopPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this.Caption = Language.Items_Store_Dialog.WindowName;
		// The panel is kept rather than cleaned between openings, so Reset, not CreateControls,
		// restores state on later visits.
		this.DontCleanPanel = true;
		this._shopTabs = new Tabs("ItemShop/Tab", null);
		this._shopTabs.IsHorizontal = true;
		this._shopTabs.TabClicked += this.ShopTabClickedHandler;
		base.AddChild(this._shopTabs, -1);
		this._shopTabs.AddTab("ItemShop/TabLeft", string.Empty).Text = Language.Items_Store_Dialog.Tab_ItemsStore;
		this._shopTabs.AddTab("ItemShop/TabRight", string.Empty).Text = Language.Items_Store_Dialog.Tab_MyItems;
		this._tabsContainer = new ItemTabsContainer();
		this._tabsContainer.SelectedTabChanged += this.GroupTabClickedHandler;
		base.AddChild(this._tabsContainer, -1);
		base.AddChild(new VBorderSpacingControl(1), -1);
		this._itemShopContent = new ItemShopContent();
		this._itemShopContent.CloseItemShop += this.CloseItemShopHandler;
		base.AddChild(this._itemShopContent, -1);
		if (this.Data.Contain("shopTab"))
		{
			this._shopTabs.SelectedTab = this.Data.Get<int>("shopTab");
		}
		if (this.Data.Contain("groupTab"))
		{
			this._tabsContainer.GroupTabs.SelectedTab = this.Data.Get<int>("groupTab");
		}
	}

	private void CloseItemShopHandler()
	{
		if (this._itemShopContent != null)
		{
			this._itemShopContent.CloseItemShop -= this.CloseItemShopHandler;
		}
		PanelManager.Back();
	}

	protected override void Reset()
	{
		base.Reset();
		// Removing before adding leaves exactly one subscription, whether or not
		// CloseItemShopHandler already detached it when the shop was last closed.
		this._itemShopContent.CloseItemShop -= this.CloseItemShopHandler;
		this._itemShopContent.CloseItemShop += this.CloseItemShopHandler;
		this._shopTabs.SelectedTab = this.Data.Get<int>("shopTab");
		// SetItemGroup must run first: it may overwrite "groupTab" from the requested item type,
		// and the next lines then select that tab.
		this.SetItemGroup();
		if (!this.Data.Contain("groupTab"))
		{
			this.Data.Set("groupTab", 0);
		}
		this._tabsContainer.GroupTabs.SelectedTab = this.Data.Get<int>("groupTab");
		this.RebuildItems(true);
	}

	private void ShopTabClickedHandler(int tab)
	{
		this._shopTabs.SelectedTab = tab;
		this.Data.Set("shopTab", tab);
		SoundManager.Instance.PlaySoundByName("click_base", false);
		this.RebuildItems(false);
	}

	public void GroupTabClickedHandler(int tab)
	{
		this._tabsContainer.GroupTabs.SelectedTab = tab;
		this.Data.Set("groupTab", tab);
		SoundManager.Instance.PlaySoundByName("click_base", false);
		this.RebuildItems(false);
	}

	/// <summary>
	/// The group tab index maps to an item group as follows: 0 Metals, 1 Resources, 2 Speedups, 3
	/// Buffs, 4 Helpers; any other index gives None. SetItemGroup uses the inverse mapping.
	/// </summary>
	private ItemGroup GetCurrentGroup()
	{
		int selectedTab = this._tabsContainer.GroupTabs.SelectedTab;
		if (selectedTab == 0)
		{
			return ItemGroup.Metals;
		}
		if (selectedTab == 1)
		{
			return ItemGroup.Resources;
		}
		if (selectedTab == 2)
		{
			return ItemGroup.Speedups;
		}
		if (selectedTab == 3)
		{
			return ItemGroup.Buffs;
		}
		if (selectedTab == 4)
		{
			return ItemGroup.Helpers;
		}
		return ItemGroup.None;
	}

	private void SetItemGroup()
	{
		ItemType itemType = this.Data.Get<ItemType>("itemType");
		if (itemType == ItemType.None)
		{
			return;
		}
		DictionaryInfo.Item itemInfo = DataHelper.GetItemInfo(itemType);
		if (itemInfo == null)
		{
			return;
		}
		// Metals and any unlisted group fall back to tab 0. For example, an item type in the
		// Speedups group stores 2, and GetCurrentGroup then returns Speedups.
		int value = 0;
		switch (itemInfo.ItemGroup)
		{
		case ItemGroup.Resources:
			value = 1;
			break;
		case ItemGroup.Speedups:
			value = 2;
			break;
		case ItemGroup.Buffs:
			value = 3;
			break;
		case ItemGroup.Helpers:
			value = 4;
			break;
		}
		this.Data.Set("groupTab", value);
	}

	private void RebuildItems(bool forceRebuild = false)
	{
		// The first argument is true when the second shop tab (My Items) is selected. Tab clicks
		// pass false, while Reset forces a full rebuild.
		this._itemShopContent.RebuildItems(this._shopTabs.SelectedTab == 1, this.GetCurrentGroup(), forceRebuild);
	}
}
