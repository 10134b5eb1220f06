/*
 * Row for one of the player's own stationed marches, bound to its prefab through paired EZData
 * properties. The constructor sets fixed labels and the location level and name. UpdateTime turns
 * remaining time into mining progress, and UpdateData formats surviving units before deferring to
 * the base. The row cleans itself when its march is removed or stops being Stay. Its press,
 * details and location methods drive the click effect, the Clicked callback and map navigation.
 */
using UnityEngine;

public class CommandCenterGarrisonMarchItem : MarchInfoBase
{
	public ParameterHandler<Data.MarchBaseData> Clicked;

	private readonly EZData.Property<int> _privateLocationLevelProperty =
		new EZData.Property<int>();

	private readonly EZData.Property<string> _privateActionNameProperty =
		new EZData.Property<string>();

	private readonly EZData.Property<string> _privateUnitCountProperty =
		new EZData.Property<string>();

	private readonly EZData.Property<string> _privateUnitCountLabelProperty =
		new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateClickEffectEnableProperty =
		new EZData.Property<bool>();

	private readonly EZData.Property<string> _privateLocationNameProperty =
		new EZData.Property<string>();

	public CommandCenterGarrisonMarchItem(Data.MarchBaseData march)
		: base(march, "BuildingsPanel/CommandCenter/Garrisons/MarchItem")
	{
		_locationNameColor = string.Empty;
		LocationLevel = march.Location.Level;
		ActionName = Language.Locations_Dialog.ResourceProductionInProgress;
		UnitCountLabel = Language.CommandCenter_Dialog.NumberOfForces;
		// The location type, cast to int, indexes the localized location-name table.
		LocationName = Language.Locations.Name[(int)MarchBase.Location.Type].Value;
	}

	public EZData.Property<int> LocationLevelProperty
	{
		get
		{
			return _privateLocationLevelProperty;
		}
	}

	public int LocationLevel
	{
		get
		{
			return LocationLevelProperty.GetValue();
		}
		set
		{
			LocationLevelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ActionNameProperty
	{
		get
		{
			return _privateActionNameProperty;
		}
	}

	public string ActionName
	{
		get
		{
			return ActionNameProperty.GetValue();
		}
		set
		{
			ActionNameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UnitCountProperty
	{
		get
		{
			return _privateUnitCountProperty;
		}
	}

	public string UnitCount
	{
		get
		{
			return UnitCountProperty.GetValue();
		}
		set
		{
			UnitCountProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UnitCountLabelProperty
	{
		get
		{
			return _privateUnitCountLabelProperty;
		}
	}

	public string UnitCountLabel
	{
		get
		{
			return UnitCountLabelProperty.GetValue();
		}
		set
		{
			UnitCountLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<string> LocationNameProperty
	{
		get
		{
			return _privateLocationNameProperty;
		}
	}

	public string LocationName
	{
		get
		{
			return LocationNameProperty.GetValue();
		}
		set
		{
			LocationNameProperty.SetValue(value);
		}
	}

	public override Point PreferableSize
	{
		get
		{
			// The row asks layout for a fixed size of 760 by 150.
			return new Point(760, 150);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public void DetailsClick()
	{
		// With no subscriber the click does nothing.
		if (Clicked != null)
		{
			Clicked(MarchBase);
		}
	}

	public void LocationClick()
	{
		Core.Game.KingdomManager.NavigateToLocation(MarchBase.Location.Point, true);
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		// The garrison list never removes march rows itself, so this is how a row leaves it. Clean
		// also unsubscribes through MarchControl, so no further events reach the row. March is the
		// own-march cast of MarchBase.
		if (type == UpdateTypes.Remove || (type == UpdateTypes.Update && March.Direction != Braredex.Vikings.Server.API.MarchDirection.Stay))
		{
			Clean();
			return;
		}

		base.MarchChanged(type, cityId, key);
	}

	protected override void UpdateTime()
	{
		// Progress is the elapsed share of total time. The string multiplies it by MiningCapacity
		// and rounds; for example, a value of 0.75 with capacity 2000 gives 1500 out of 2000, each
		// formatted with a comma separator.
		ProgressValue = 1f - (MarchBase.RemainingTime / MarchBase.TotalTime);
		ProgressString = string.Format("{0}/{1}", Helper.FormatNumberWithSeparator(Mathf.RoundToInt(ProgressValue * March.MiningCapacity), 0, ","), Helper.FormatNumberWithSeparator(March.MiningCapacity, 0, ","));
	}

	protected override void UpdateData()
	{
		// The surviving count is re-read on every data update, so the label follows the current
		// MarchBase value.
		UnitCount = Helper.FormatNumberWithSeparator(MarchBase.SurvivedUnitCount, 0, ",");

		base.UpdateData();
	}
}
