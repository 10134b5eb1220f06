/*
 * A close control whose click returns to the previous panel.
 */
using Braredex.Vikings.Server.API;

public class BuildingInProgressCloseButton : DynamicControl
{
    public BuildingInProgressCloseButton() : base("BuildingsStorePanel/CloseButton")
	{
	}

    public void OnCloseClick()
    {
        PanelManager.Back();
    }
}
