/// <summary>
/// Single button on the player's own location: closes the dialog and switches to the city view.
/// </summary>
public class EnterCityButtonBlock : OneButtonBlock
{
    public EnterCityButtonBlock() : base(string.Empty)
    {
    }

    public override void ButtonClick()
    {
        if (PanelManager.Instance.IsPanelOpening) return;

        PanelManager.Back();
        Core.GuiManager.ChangeLocation(GUILocationType.City);
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        Text = Language.Common.Enter;
    }
}
