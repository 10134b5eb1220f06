/// <summary>
/// Kingdom info dialog with a shaded backdrop. A 570-wide caption, then inside a modal background a
/// 6-unit top spacer, a KingdomInfoControl and a 12-unit bottom spacer, all registered as compact
/// controls.
/// </summary>
public class KingdomInfoDialog : CompactDialog
{
    public KingdomInfoDialog()
        : base("EmptyDialogWithShading")
    {
    }



    protected override void CreateControls()
    {
        base.CreateControls();
        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl(Language.Kingdom_Dialog.Connected_Win_Name_DataOfKingdom, null, 570)));

        var modalBackground = AddChild(new ModalBackground());
        AddCompactControl(modalBackground.AddChild(new VBorderSpacingControl(6)));
        AddCompactControl(modalBackground.AddChild<KingdomInfoControl>());
        AddCompactControl(modalBackground.AddChild(new VBottomBorderSpacingControl(12)));
    }
}
