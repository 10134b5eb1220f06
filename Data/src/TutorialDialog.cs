
/// <summary>
/// Hosts a TutorialContent in a 570 by 510 shaded dialog; Clean only defers to the base.
/// </summary>
public class TutorialDialog : DynamicDialog
{
    public TutorialDialog() : base("EmptyDialogWithShading")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 510); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild<TutorialContent>();
    }

    public override void Clean()
    {
        base.Clean();
    }
}
