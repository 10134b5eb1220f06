/*
 * Builds a shaded 570×768 role-change dialog: a caption read from its "caption" data entry, with
 * the close button hidden, followed by the AllianceRoleChangeDialogContent control.
 */
using UnityEngine;

public class AllianceRoleChangeDialog : DynamicDialog
{
    public AllianceRoleChangeDialog() : base("EmptyDialogWithShading") {}
    
    public override Point PreferableSize
    {
        get
        {
            return new Point(570, 768);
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
        
        var content = new AllianceRoleChangeDialogContent();
        AddChild(content);
    }
}
