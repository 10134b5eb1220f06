/*
 * Builds the 570 by 510 unlock-assault-slot dialog: a localized unlock-slot caption above the slot
 * content control.
 */
using static Language;

public class UnlockAssaultSlotDialog : DynamicDialog
{
    public UnlockAssaultSlotDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 510); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        var caption = new DialogCaptionControl(OnslaughtMoreDetailed_Dialog.Connected_Win_Name_DeblockSlot, width: 570);
        AddChild(caption);

        var content = new UnlockAssaultSlotContent();
        AddChild(content);
    }
}
