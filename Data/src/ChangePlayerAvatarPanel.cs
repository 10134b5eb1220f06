/// <summary>
/// Shows the avatar picker as a compact dialog: a caption 570 wide, then a modal background holding
/// spacing, a ChangePlayerAvatarBlock and more spacing. The compact width is set to 570 to match
/// the caption, and each added control is registered with AddCompactControl.
/// </summary>
internal class ChangePlayerAvatarPanel : CompactDialog
{
	#region Constructors

	public ChangePlayerAvatarPanel() : base("EmptyDialogWithShading")
	{
	}

	#endregion Constructors

	#region Methods

	protected override void CreateControls()
	{
		base.CreateControls();
		_compactSize.X = 570;
		AddCompactControl(AddChild(new DialogCaptionControl(Language.Stronghold_Dialog.Connected_Win_Name_ChangeIcon, null, 570)));
		var background = AddChild(new ModalBackground());
		AddCompactControl(background.AddChild(new VBorderSpacingControl(17)));
		AddCompactControl(background.AddChild(new ChangePlayerAvatarBlock()));
		AddCompactControl(background.AddChild(new VBorderSpacingControl(20)));
	}

	#endregion Methods
}
