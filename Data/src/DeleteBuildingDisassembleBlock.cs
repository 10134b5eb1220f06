/*
 * Builds a confirmation block that offers to disassemble a building and, on apply, sends the
 * delete request. The building is read from the control's Data under "buildingData". That value
 * must be set before CreateControls runs, because FillContainer reads it to show the time.
 * ApplyClick reads it again when pressed. The bound text and texture properties feed the prefab's
 * labels and images.
 */
using UnityEngine;
using Data;

public class DeleteBuildingDisassembleBlock : DynamicControl
{
	#region Data properties
	private readonly EZData.Property<string> _privateDisassembleTextProperty = new EZData.Property<string>();

	public EZData.Property<string> DisassembleTextProperty
	{
		get { return _privateDisassembleTextProperty; }
	}

	public string DisassembleText
	{
		get { return DisassembleTextProperty.GetValue(); }
		set { DisassembleTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Texture2D> _privateDisassembleImageProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> DisassembleImageProperty
	{
		get { return _privateDisassembleImageProperty; }
	}

	public Texture2D DisassembleImage
	{
		get { return DisassembleImageProperty.GetValue(); }
		set { DisassembleImageProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

	public EZData.Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Texture2D> _privateIconProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> IconProperty
	{
		get { return _privateIconProperty; }
	}

	public Texture2D Icon
	{
		get { return IconProperty.GetValue(); }
		set { IconProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNeedTimeProperty = new EZData.Property<string>();

	public EZData.Property<string> NeedTimeProperty
	{
		get { return _privateNeedTimeProperty; }
	}

	public string NeedTime
	{
		get { return NeedTimeProperty.GetValue(); }
		set { NeedTimeProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateApplyTextProperty = new EZData.Property<string>();

	public EZData.Property<string> ApplyTextProperty
	{
		get { return _privateApplyTextProperty; }
	}

	public string ApplyText
	{
		get { return ApplyTextProperty.GetValue(); }
		set { ApplyTextProperty.SetValue(value); }
	}
	
	#endregion

	public DeleteBuildingDisassembleBlock()
		: base("BuildingsPanel/DestroyPanel/DeleteBuildingDialogDisassembleBlock")
	{ }

	/// <summary>
	/// Stops without a message when the building manager's task check for the current city fails,
	/// so no request is sent and the panel stays open.
	/// </summary>
	public void ApplyClick()
	{
		// Check task in building
		if (!Core.Game.BuildingManager.CheckBuildingTask(Data.CityId))
			return;

		Data.BuildingData building = Data.Get<BuildingData>("buildingData");

		// The panel goes back to the previous screen right after sending the request, without
		// waiting for a server reply.
		Core.Server.Building.Delete(building.CityId, building.Key, false, false);

		PanelManager.Back();
	}

	/// <summary>
	/// Fixed size of 280 by 470 handed to the layout.
	/// </summary>
	public override Point PreferableSize
	{
		get { return new Point(280, 470, 0); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		FillContainer();
	}

	/// <summary>
	/// The texts come from the language tables; the icon and image properties are not set here.
	/// </summary>
	protected void FillContainer()
	{
		DisassembleText = Language.BuildingInfo.Disassemble;
		Description = Language.BuildingInfo.DisassembleBuildingForFreeTwiceFasterThanItWasBuilt;
		ApplyText = Language.BuildingInfo.Disassemble;

		BuildingData buildingData = Data.Get<BuildingData>("buildingData");
		int totalTime = DataHelper.GetUpgradeTime(buildingData.Building, buildingData.Level);
		// The time shown is half of the building's upgrade time at its current level: an upgrade
		// time of 3600 seconds shows 1800. Dividing by 2f keeps the half of an odd total, so 45
		// gives 22.5.
		NeedTime = Helper.SecondsToString(totalTime / 2f, " ");
	}
}
