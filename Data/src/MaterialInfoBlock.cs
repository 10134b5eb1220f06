/*
 * Shows the crafting-material info block; its Close action goes back and its Buy action opens the
 * dust resource shop.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class MaterialInfoBlock : DynamicControl
{
	public MaterialInfoBlock()
		: base("BuildingsPanel/Blacksmith/Craft/CraftMaterialInfo")
	{
	}

	public void CloseClick()
	{
		PanelManager.Back();
	}

	public void BuyClick()
	{
		PanelManager.ShowSimpleResourceShopPanel(ItemType.CraftMaterialDust);
	}
}
