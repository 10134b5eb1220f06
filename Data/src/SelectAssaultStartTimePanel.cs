/// <summary>
/// Panel to specify time of assault
/// </summary>
class SelectAssaultStartTimePanel : CompactDialog
{
    /// <summary>
    /// Uses the EmptyDialogWithShading prefab as the dialog shell.
    /// </summary>
    public SelectAssaultStartTimePanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Fixes the compact dialog width at 570 before any children are added.
        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl(Language.Locations_Dialog.Connected_Win_Name_BeginningOfOnslaught, null,574)));

        // The time content sits inside a modal background, between spacers of 20 and 30.
        var holder = AddChild(new ModalBackground());
        AddCompactControl(holder.AddChild(new VBorderSpacingControl(20)));
        AddCompactControl(holder.AddChild(new SelectAssaultStartTimeContent()));
        AddCompactControl(holder.AddChild(new VBorderSpacingControl(30)));
    }
}
