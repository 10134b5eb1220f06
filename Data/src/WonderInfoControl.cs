/*
 * Explains a place of power's state and lets alliance members send reinforcements to it.
 * CreateControls picks the info text from WonderState. In the healing state the text differs for
 * alliance members and strangers. In the activated or captured states it warns about
 * reinforcements already on march. The reinforce button is shown only to alliance members, and the
 * text moves lower when the button is hidden. ReinforceClick must pass three checks in turn before
 * it opens the send-units panel in reinforce mode.
 */
using Data;
using DictionaryInfo;
using EZData;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;


public class WonderInfoControl : DynamicControl
{
	private readonly Property<string> _privateInfoProperty = new Property<string>();

	private readonly Property<bool> _privateReinforceVisibleProperty = new Property<bool>();

	private readonly Property<Vector3> _privateInfoPositionProperty = new Property<Vector3>();

	private readonly Property<string> _privateButtonTextProperty = new Property<string>();

	public WonderInfoControl() : base("World/Wonder/WonderInfoBlock")
	{
	}

	public Property<string> InfoProperty => _privateInfoProperty;

	public string Info
	{
		get => InfoProperty.GetValue();
		set => InfoProperty.SetValue(value);
	}

	public Property<bool> ReinforceVisibleProperty => _privateReinforceVisibleProperty;

	public bool ReinforceVisible
	{
		get => ReinforceVisibleProperty.GetValue();
		set => ReinforceVisibleProperty.SetValue(value);
	}

	public Property<Vector3> InfoPositionProperty => _privateInfoPositionProperty;

	public Vector3 InfoPosition
	{
		get => InfoPositionProperty.GetValue();
		set => InfoPositionProperty.SetValue(value);
	}

	public Property<string> ButtonTextProperty => _privateButtonTextProperty;

	public string ButtonText
	{
		get => ButtonTextProperty.GetValue();
		set => ButtonTextProperty.SetValue(value);
	}

	public void ReinforceClick()
	{
		// Ignored while a server command is pending or a panel is opening. After that, the
		// location must be attackable and the city must be able to send a march, otherwise nothing
		// happens.
		if (BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
		{
			return;
		}

		if (!MarchManager.CanAttackCity(Data.WorldLocation.Data))
		{
			return;
		}

		if (!MarchManager.CanSendMarch(Data.CityId))
		{
			return;
		}

		PanelManager.ShowWorldSendUnitsPanel(Data.WorldLocation, MarchType.Reinforce);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		if (Data.WorldLocation.Data.WonderState == WonderLocationState.HEALING)
		{
			// The chosen sentence is the format string, and the green protection label fills its
			// placeholder. The whole sentence is wrapped in gold color tags. In the NON_ACTIVATED
			// state neither branch sets Info.
			Info = string.Format("[dca563]" + (CanSendReinforce
					? Locations_Dialog.PlacePowerCapturedYourClanAndIsInProtectedYouCanSendItToTheirReinforcement
					: Locations_Dialog
						.PlacePowerCapturedByAStrangerClansAndIsInProtectedAttackLocationIsNotPossible) + "[-]",
				"[4d730f]" + Locations_Dialog.UnderProtection + "[-]");
		}

		if (Data.WorldLocation.Data.WonderState == WonderLocationState.ACTIVATED ||
			Data.WorldLocation.Data.WonderState == WonderLocationState.CAPTURED)
		{
			Info = "[dca563]" +
				PlaceOfPower_Title_Dialog.IfYourPlaceWasCaptureWhenYourReinforceOnMarch +
				"[-]";
		}

		ReinforceVisible = CanSendReinforce;
		// The text sits at y -50 when the button is shown and at -80 when it is hidden.
		InfoPosition = new Vector3(0f, CanSendReinforce ? -50 : -80);
		ButtonText = Common.Reinforcement;
	}

	private bool CanSendReinforce => DataHelper.IsAllianceMember(Data.WorldLocation);
}
