/// <summary>
/// Shaded, fixed-size dialog (572 by 860) showing the acquaintance caption at width 570 above a
/// LetGetAcquaintedContent control.
/// </summary>
public class LetGetAcquaintedDialog : DynamicDialog
{
    public LetGetAcquaintedDialog()
        : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize { get { return new Point(572, 860); } }

    protected override void CreateControls()
    {
        base.CreateControls();
        var captionControl = new DialogCaptionControl(Language.AcquaintanceWithPlayer_Dialog.Win_Name, null, 570);
        AddChild(captionControl);

        AddChild(new LetGetAcquaintedContent());
    }
}
