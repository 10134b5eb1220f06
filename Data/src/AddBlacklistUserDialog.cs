/// <summary>
/// Builds a shaded dialog that asks whether to block another player. It adds a 570-wide caption,
/// then places on a modal background a 20-unit spacer, a warning question describing the effects of
/// blocking, a 4-unit spacer, the comment control for the blacklist entry and a bottom spacer.
/// Setting _compactSize.X before the caption is created gives the caption and the compact size the
/// same width, and each piece is registered with AddCompactControl as it is added.
/// </summary>
public class AddBlacklistUserDialog : CompactDialog
{
    #region Constructors

    public AddBlacklistUserDialog()
        : base("EmptyDialogWithShading") { }

    #endregion

    protected override void CreateControls()
    {
        base.CreateControls();

        _compactSize.X = 570;
        DialogCaptionControl captionControl = new DialogCaptionControl(Language.Information_AboutOtherPlayers_Dialog.BlockPlayer, null, _compactSize.X);
        AddCompactControl(AddChild(captionControl));

        DynamicControl background = AddChild(new ModalBackground());

        AddCompactControl(background.AddChild(new VBorderSpacingControl(20)));

        WarningQuestionControl warning = new WarningQuestionControl();
        warning.MessageCaption = Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToBlockThisPlayer;
        warning.WarningCaption = Language.Information_AboutOtherPlayers_Dialog.BlockedPlayerWontSendYouLettersAndYouWontSeeHisChatMessages;
        AddCompactControl(background.AddChild(warning));

        AddCompactControl(background.AddChild(new VBorderSpacingControl(4)));

        AddCompactControl(background.AddChild<AddBlacklistUserCommentControl>());

        AddCompactControl(background.AddChild(new VBottomBorderSpacingControl()));
    }
}
