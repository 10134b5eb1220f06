/*
 * Builds a 570 by 510 rename-hero dialog: a 570-wide caption with the localized change-name text,
 * above a RenameHeroContent control.
 */
using static Language;

public class RenameHeroDialog : DynamicDialog
{
    public RenameHeroDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 510); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild(new DialogCaptionControl(PalaceWarrior_Dialog.Connected_Win_Name_ChangeName, width: 570));
        AddChild<RenameHeroContent>();
    }
}
