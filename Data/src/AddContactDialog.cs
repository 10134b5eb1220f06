/// <summary>
/// Builds a shaded dialog for adding another player as a contact. It adds a 570-wide caption, then
/// places on a modal background a 20-unit spacer, the user info control, a 4-unit spacer, the
/// comment control and a bottom spacer, each registered through AddCompactControl. Its structure
/// follows AddBlacklistUserDialog with different inner controls.
/// </summary>
public class AddContactDialog : CompactDialog
{
    #region Constructors

    public AddContactDialog()
        : base("EmptyDialogWithShading") { }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        _compactSize.X = 570;
        DialogCaptionControl captionControl = new DialogCaptionControl(Language.Information_AboutOtherPlayers_Dialog.AddContact, null, _compactSize.X);
        AddCompactControl(AddChild(captionControl));

        DynamicControl background = AddChild(new ModalBackground());

        AddCompactControl(background.AddChild(new VBorderSpacingControl(20)));

        AddCompactControl(background.AddChild<AddContactUserInfoControl>());

        AddCompactControl(background.AddChild(new VBorderSpacingControl(4)));

        AddCompactControl(background.AddChild<AddContactUserCommentControl>());

        AddCompactControl(background.AddChild(new VBottomBorderSpacingControl()));
    }
}
