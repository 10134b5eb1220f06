/*
 * A send-back button control that raises Clicked when clicked, if anything is subscribed.
 */
using Braredex.Vikings.Server.API;

public class ReinforceSendBackButton : DynamicControl
{
	public event EmptyHandler Clicked;

	public ReinforceSendBackButton() : base("BuildingsPanel/CommandCenter/Garrison/SendBackButton")
	{
	}

	public void Click()
	{
		if(Clicked != null) {
			Clicked();
		}
	}
}
