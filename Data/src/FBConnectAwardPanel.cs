/// <summary>
/// Compact shaded dialog, 570 wide, with an attention caption above a modal background. The
/// background holds the FBConnectAwardBlock between spacers of height 17 and 22, and each part is
/// registered with AddCompactControl.
/// </summary>
class FBConnectAwardPanel : CompactDialog
{
	public FBConnectAwardPanel() : base("EmptyDialogWithShading") { }

	protected override void CreateControls()
	{
		base.CreateControls();

		_compactSize.X = 570;

		AddCompactControl(AddChild(new DialogCaptionControl(Language.Message.Attention, null, 570)));

		var wrap = AddChild(new ModalBackground());
		AddCompactControl(wrap.AddChild(new VBorderSpacingControl(height: 17)));
		AddCompactControl(wrap.AddChild(new FBConnectAwardBlock()));
		AddCompactControl(wrap.AddChild(new VBorderSpacingControl(height: 22)));
	}
}
