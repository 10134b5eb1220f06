/*
 * Displays a localized offer to hire a second builder. On click, it opens HireSecondBuilderPanel
 * with PanelData that carries the current city's id, so the panel acts on the city being viewed.
 */
using EZData;

public class HireSecondBuilderBlock : DynamicControl
{
	#region Fields

	private readonly Property<string> _privateDescriptionProperty = new Property<string>();

	#endregion Fields

	#region Constructors

	public HireSecondBuilderBlock() : base("BuildingsStorePanel/HireSecondBuilder")
	{
		// The description is assigned once here and never updated afterwards.
		this.Description = Language.Message.HireSecondConstructor;
	}

	#endregion Constructors

	#region Methods

	public Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	public void OnHireClick()
	{
		var data = new PanelData();
		var tempData = Core.Game.User.CurrentCity;
		data.CityId = tempData.Id;

		PanelManager.Instance.OpenPanel(typeof (HireSecondBuilderPanel), data);

	}

	#endregion Methods
}
