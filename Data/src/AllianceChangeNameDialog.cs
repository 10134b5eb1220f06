/// <summary>
/// Shaded dialog for renaming the alliance, laid out like the description dialog: a closable header
/// captioned from the "caption" data, then the name and tag content, at a preferred 568 by 584.
/// </summary>
public class AllianceChangeNameDialog : DynamicDialog
{
    public AllianceChangeNameDialog() : base("EmptyDialogWithShading")
    {
        
    }
    
    public override Point PreferableSize
    {
        get
        {
            return new Point(568, 584);
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        var header = new DialogCaptionControl(width : 570);
        header.Text = Data.Get<string>("caption");
        header.CloseButtonVisible = true;
        AddChild(header); 

        AddChild(new AllianceChangeNameDialogContent());
    }
}
