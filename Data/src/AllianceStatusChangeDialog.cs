/*
 * Builds a shaded 568×584 status-change dialog: a caption read from its "caption" data entry, with
 * the close button hidden, followed by the AllianceStatusChangeDialogContent control.
 */
using UnityEngine;

public class AllianceStatusChangeDialog : DynamicDialog
{
    public AllianceStatusChangeDialog() : base("EmptyDialogWithShading") {}
    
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
        
        var caption = new DialogCaptionControl
        {
            Text = Data.Get<string>("caption"),
            CloseButtonVisible = false
        };

        AddChild(caption);
        
        var content = new AllianceStatusChangeDialogContent();
        AddChild(content);
    }
}
