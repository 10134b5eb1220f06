/*
 * Confirmation dialog built from Data: a caption without a close button, then an alert background
 * with spacing, an optional warning, the DeactivateDefenceElements body and bottom spacing. If
 * Data carries a "parentControl", the dialog goes back when that control is cleaned. Clean removes
 * that subscription before the base cleanup.
 */
using UnityEngine;

public class DeactivateDefenceDialog : DynamicDialog
{
    public DeactivateDefenceDialog() :  base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl();
        caption.Text = Data.Get<string>("caption");
        caption.CloseButtonVisible = false;
        // The close button is hidden, but a CloseClicked handler is still set. Any CloseClick
        // therefore goes to the body's DefaultClick, which only goes back, instead of the
        // caption's default of sound plus Back.
        caption.CloseClicked += CaptionCloseClickedHandler;
        AddChild(caption);

        DynamicControl background = AddChild(new AlertBackgroundControl());
        background.AddChild( new VBorderSpacingControl(11));

        string warning = Data.Get<string>("warning");

        if (!string.IsNullOrEmpty(warning))
        {
            background.AddChild(new WarningControl { WarningCaption = warning });
        }

        _content = background.AddChild<DeactivateDefenceElements>();
        
        background.AddChild(new VBottomBorderSpacingControl(12));
        

        DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");

        if (parentControl != null)
        {
            parentControl.Cleaned += ParentControlCleanedHandler;
        }
    }

    public override void Clean()
    {
        // Data is read again here rather than kept in a field, so it must still hold the same
        // "parentControl" for the unsubscribe to match the earlier subscribe.
        DynamicControl parentControl = Data.Get<DynamicControl>("parentControl");

        if (parentControl != null)
        {
            parentControl.Cleaned -= ParentControlCleanedHandler;
        }

        base.Clean();
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(565, 660, 0);
        }
    }

    private void CaptionCloseClickedHandler()
    {
        if (_content != null)
        {
            _content.DefaultClick();
        }

    }

    private DeactivateDefenceElements _content;

    private void ParentControlCleanedHandler()
    {
        PanelManager.Back();
    }
}
