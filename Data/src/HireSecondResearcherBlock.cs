/*
 * Shows a text block backed by a bindable string property and, on a hire click, opens the hire
 * panel for the user's current city, passing the city id in the panel data.
 */
using EZData;

public class HireSecondResearcherBlock : DynamicControl 
{
	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	public HireSecondResearcherBlock() : base("BuildingsStorePanel/HireSecondBuilder")
	{
		Description = Language.Items_Store_Dialog.Connected_Win_Name_Prophet;
	}
	
	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	/// <summary>
	/// Reads the current city at click time, so the panel targets whatever city is current at the
	/// moment of the click.
	/// </summary>
	public void OnHireClick()
	{
		var data = new PanelData();
		CityData cityData = Core.Game.User.CurrentCity;

		data.CityId = cityData.Id;
		PanelManager.Instance.OpenPanel(typeof(HireSecondResearcherPanel), data);
	}
}
