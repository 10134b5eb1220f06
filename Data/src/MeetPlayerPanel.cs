/// <summary>
/// Uses the same layout as the logged-in variant: a 570-wide caption, then a modal shading
/// background that holds a MeetPlayerBlock between vertical spacers of 15 and 11.
/// </summary>
internal class MeetPlayerPanel : CompactDialog
{
    public MeetPlayerPanel() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _compactSize.X = 570;
        AddCompactControl(AddChild(new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name, null, 570)));
        DynamicControl shadingBackground = AddChild(new ModalBackground());
        AddCompactControl(shadingBackground.AddChild(new VBorderSpacingControl(15)));
        // Passes -1 as an extra AddChild argument, which the spacers around it leave out.
        AddCompactControl(shadingBackground.AddChild(new MeetPlayerBlock(), -1));
        AddCompactControl(shadingBackground.AddChild(new VBorderSpacingControl(11)));
    }
}
