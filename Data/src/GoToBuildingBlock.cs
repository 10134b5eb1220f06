/*
 * Shows a hint about the watchtower and a button that opens its building panel. The description
 * and button text are bound through EZData properties and set in CreateControls. GoToClick opens
 * the first watchtower found in the user's current city. When the city has no watchtower, it opens
 * an alert with a single Back button instead.
 */
using UnityEngine;

public class GoToBuildingBlock : DynamicControl
{
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();

	public GoToBuildingBlock() : base("BuildingsPanel/CommandCenter/Marches/GoToBuilding")
	{
	}

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return _privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return DescriptionProperty.GetValue();
		}
		set
		{
			DescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ButtonTextProperty
	{
		get
		{
			return _privateButtonTextProperty;
		}
	}

	public string ButtonText
	{
		get
		{
			return ButtonTextProperty.GetValue();
		}
		set
		{
			ButtonTextProperty.SetValue(value);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Description = Language.CommandCenter_MarchMoreDetailed_Screen.ToGetMoreInformationAboutEnemyGoToWatchtowerAndUpgradeIt;
		ButtonText = Language.Common.GoTo;
	}

	public void GoToClick()
	{
		// Only the first watchtower in the returned list is opened.
		var building = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Watchtower, Core.Game.User.CurrentCityId);
		if(building.Count == 0) {
			PanelManager.OpenAlertDialog(Language.Message.Attention, "Здание не построено.Х", PanelManager.Back, Language.Common.Back);
			return;
		}

		var data = building[0];
		PanelManager.OpenBuildingPanel(data);
	}
}
