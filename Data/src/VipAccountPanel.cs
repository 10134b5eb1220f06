/// <summary>
/// Panel under the VIP caption that places a VIP content control on a background between spacers of
/// 14 and 11.
/// </summary>
class VipAccountPanel : CaptionPanel
{
	VipAccoutContent _vipAccoutContent;

	public VipAccountPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.Vip_Dialog.Win_Name;

		DynamicControl background = AddChild(new BackgroundControl());

		background.AddChild(new SpacingControl(0, 14));

		_vipAccoutContent = new VipAccoutContent();
		background.AddChild(_vipAccoutContent);

		background.AddChild(new SpacingControl(0, 11));
	}
}
