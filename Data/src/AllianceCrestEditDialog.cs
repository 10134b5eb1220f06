/// <summary>
/// Shaded dialog for editing the alliance crest, driven by the "caption" and "saveGerb" data
/// entries.
/// </summary>
public class AllianceCrestEditDialog : DynamicDialog
{
    public AllianceCrestEditDialog() : base("EmptyDialogWithShading")
    {
        
    }

    public override Point PreferableSize
    {
        get
        {
            // With saveGerb set, the content uses the layout with the item and save controls, and
            // the height grows from 795 to 959.
            var saveGerb =  Data.Get<bool>("saveGerb");
			return new Point(570, saveGerb ? 959 : 795);
        }
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        var header = new DialogCaptionControl(width : 570);
        header.Text = Data.Get<string>("caption");
        header.CloseButtonVisible = true;
        AddChild(header);
        
        bool saveGerb =  Data.Get<bool>("saveGerb");
        AddChild(new AllianceCrestEditDialogContent(saveGerb));
        
    }
}
