/// <summary>
/// Caption panel titled with the localized type for Data's "slotId", holding one
/// HeroInventoryItemsBlock.
/// </summary>
public class HeroInventoryPanel : CaptionPanel
{
	protected override void CreateControls()
	{
		base.CreateControls();
		int id = Data.Get<int>("slotId");
		Caption = Helper.GetLocalizedProtectionType(id);
		AddChild(new HeroInventoryItemsBlock());
	}
}
