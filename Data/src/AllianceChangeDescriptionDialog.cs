/// <summary>
/// Shaded dialog for editing the alliance description. It takes its caption from the dialog's
/// "caption" data and adds a closable header, with the description content beneath it, at a
/// preferred 568 by 587.
/// </summary>
public class AllianceChangeDescriptionDialog : DynamicDialog
{
    public AllianceChangeDescriptionDialog()
        : base("EmptyDialogWithShading")
    {
        
    }
    
    public override Point PreferableSize
    {
        get
        {
            return new Point(568, 587);
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        var header = new DialogCaptionControl(width : 570);
        header.Text = Data.Get<string>("caption");
        header.CloseButtonVisible = true;
        AddChild(header); 
        AddChild(new AllianceChangeDescriptionDialogContent());
    }
}
