/*
 * Dialog of fixed 570x638 size showing a caption without a close button above an
 * AllianceLanguageSelectContent.
 */
using System;

public class AllianceLanguageSelectDialog : DynamicDialog
{
    public AllianceLanguageSelectDialog() : base(null)
    {
        
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 638);}
    }
    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(null, null, 570);
        caption.Text = Data.Get<string>("caption");
        caption.CloseButtonVisible = false;
        AddChild(caption);

        // The action callback from Data is passed through unchanged and is invoked when the choice
        // is accepted.
        var action = Data.Get<Action<string>>("action");
        AddChild(new AllianceLanguageSelectContent(action));
    }
}
