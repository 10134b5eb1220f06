/// <summary>
/// Builds a 570-wide compact dialog: a caption, then a modal shading background that holds the
/// logged-in meet-player block between vertical spacers of 15 and 11.
/// </summary>
internal class MeetPlayerFBLoggedInPanel : CompactDialog
{
    public MeetPlayerFBLoggedInPanel() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Kept equal to the caption width of 570 passed on the next line.
        _compactSize.X = 570;
        AddCompactControl(AddChild(new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name, null, 570)));
        DynamicControl shadingBackground = AddChild(new ModalBackground());
        AddCompactControl(shadingBackground.AddChild(new VBorderSpacingControl(15)));
        AddCompactControl(shadingBackground.AddChild(new MeetPlayerFBLoggedInBlock()));
        AddCompactControl(shadingBackground.AddChild(new VBorderSpacingControl(11)));
    }
}
