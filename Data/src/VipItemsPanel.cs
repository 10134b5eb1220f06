/*
 * Panel whose caption comes from the captionName data and whose item content is rebuilt on each
 * Reset for the itemGroup in its data.
 */
using System;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class VipItemsPanel : CaptionPanel
{
	VipItemsContent _vipShopContent;

	public VipItemsPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Data.Get<String>("captionName");

		_vipShopContent = new VipItemsContent();
		AddChild(_vipShopContent);
	}

	protected override void Reset()
	{
		base.Reset();

		RebuildItems();
	}

	void RebuildItems()
	{
		// Nothing is rebuilt while either itemType or itemGroup is None.
		ItemType itemType = Data.Get<ItemType>("itemType");
		if (itemType == ItemType.None)
			return;

		ItemGroup itemGroup = Data.Get<ItemGroup>("itemGroup");
		if (itemGroup == ItemGroup.None)
			return;

		_vipShopContent.RebuildItems(itemGroup);
	}
}
