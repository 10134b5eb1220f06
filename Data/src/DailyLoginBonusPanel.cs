/// <summary>
/// A dialog on the shaded empty prefab whose only content is a DailyLoginBonusBlock.
/// </summary>
public class DailyLoginBonusPanel : DynamicDialog
{
    public DailyLoginBonusPanel()
        : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new DailyLoginBonusBlock());
    }
}
