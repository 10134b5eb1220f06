/*
 * A fixed 570 by 588 dialog holding a caption bar without a close button and the write-message
 * content; the caption text comes from the panel data key caption, which WriteMessageHandler sets.
 */
using UnityEngine;


/**
  * Главная панель View
  * Диалог написания сообщения
  */
public class AllianceWallWriteMessageDialog : DynamicDialog
{
    public AllianceWallWriteMessageDialog():
        base()
    {
    }

    public override Point PreferableSize {
        get {
            return new Point(570, 588);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        DialogCaptionControl captionBlock = new DialogCaptionControl(null, null, 570);
        captionBlock.Text = this.Data.Get<string>("caption");
        captionBlock.CloseButtonVisible = false;
        AddChild(captionBlock);

        // Content
        AddChild(new AllianceWallWriteMessageDialogContent());
    }
}
