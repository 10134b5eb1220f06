
/// <summary>
/// Shaded dialog of fixed size 570 by 620 for the member menu. It adds a caption taken from Data
/// "caption", with its close button hidden, then the member menu content.
/// </summary>
public class AlliancePlayerMenuDialog : DynamicDialog
{
    public AlliancePlayerMenuDialog()
        : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(570, 620);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(null, null, 570);
        caption.Text = Data.Get<string>("caption");
        caption.CloseButtonVisible = false;
        AddChild(caption);

        AddChild(new AlliancePlayerMenuDialogContent());
    }
}
