/// <summary>
/// Panel with the VIP bonuses caption that places an info content on a background between two
/// 14-unit spacers.
/// </summary>
class VipAccountInfoPanel : CaptionPanel
{
	VipAccoutInfoContent _vipAccoutInfoContent;

	public VipAccountInfoPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		Caption = Language.Vip_Bonuses_Screen.Win_Name;

		DynamicControl background = AddChild(new BackgroundControl());

		background.AddChild(new SpacingControl(0, 14));

		_vipAccoutInfoContent = new VipAccoutInfoContent();
		background.AddChild(_vipAccoutInfoContent);

		background.AddChild(new SpacingControl(0, 14));
	}

	public override bool Back()
	{
		// Going back to a new-level dialog sets its isAnimation data to false, which that dialog
		// reads when it builds its content.
		DynamicPanel _prevPanel = PanelManager.Instance.GetPrevPanel();

		if (_prevPanel is VipAccountNewLevelDialog)
		{
			_prevPanel.Data.Set("isAnimation", false);
		} 

		return base.Back();
	}
}
