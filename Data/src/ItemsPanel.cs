
/// <summary>
/// Panel with no logic beyond becoming visible through Open.
/// </summary>
public class ItemsPanel : PanelControl
{
    protected override void Showed()
    {
        base.Showed();
    }

    public void Open()
    {
        Visible = true;
    }
}
