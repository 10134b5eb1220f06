/// <summary>
/// Kingdom search dialog with a shaded backdrop. Its 570-wide caption and a KingdomFindControl
/// inside a modal background are both registered as compact controls.
/// </summary>
public class KingdomFindDialog : CompactDialog
{
    public KingdomFindDialog()
        : base("EmptyDialogWithShading")
    {
    }



    protected override void CreateControls()
    {
        base.CreateControls();
        _compactSize.X = 570;

        AddCompactControl(AddChild(new DialogCaptionControl(Language.Kingdom_Dialog.Connected_Win_Name_KingdomSearch, null, 570)));

        var modalBackground = AddChild(new ModalBackground());
        AddCompactControl(modalBackground.AddChild<KingdomFindControl>());
    }
}
