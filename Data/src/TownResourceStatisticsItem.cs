using System;
using Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;
using EZData;

/// <summary>
/// Item TownStatistics.
/// </summary>
public class TownResourceStatisticsItem : DynamicControl
{
	/// <summary>
	/// Item type.
	/// </summary>
	public const int ARMY_ITEM = 0;
	/// <summary>
	/// These constants are not used in this class; the row is driven by the resource type passed to
	/// the constructor.
	/// </summary>
	public const int FOOD_ITEM = 1;
	public const int SILVER_ITEM = 2;
	public const int WOOD_ITEM = 3;
	public const int STONE_ITEM = 4;
	public const int IRON_ITEM = 5;

	/// <summary>
	/// Resource type.
	/// </summary>
	private Dictionary.ResourceType _type;


	/// <summary>
	/// Initializes a new instance of the <see cref="TownResourceStatisticsItem"/> class.
	/// </summary>
	/// <param name="type">Statistics type.</param>
	public TownResourceStatisticsItem(Dictionary.ResourceType type) :
		base("BuildingsPanel/Castle/TownStatisticsItem")
	{
		// The resource type is fixed for the life of the row, and the title, icon, count and
		// colour are all derived from it.
		_type = type;
	}

	#region Events

	/// <summary>
	/// On click.
	/// </summary>
	public event ParameterHandler<Dictionary.ResourceType> Clicked;

	#endregion

	#region Properties

	/// <summary>
	/// The _private image property.
	/// </summary>
	private readonly Property<string> _privateImageProperty = new Property<string>();

	/// <summary>
	/// Gets the image property.
	/// </summary>
	/// <value>
	/// The image property.
	/// </value>
	public Property<string> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	/// <summary>
	/// Gets or sets the image value.
	/// </summary>
	/// <value>
	/// The image value.
	/// </value>
	public string Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}


	/// <summary>
	/// The _private title label property.
	/// </summary>
	private readonly Property<string> _privateTitleLabelProperty = new Property<string>();

	/// <summary>
	/// Gets the title label property.
	/// </summary>
	/// <value>
	/// The title label property.
	/// </value>
	public Property<string> TitleLabelProperty
	{
		get { return _privateTitleLabelProperty; }
	}

	/// <summary>
	/// Gets or sets the title label value.
	/// </summary>
	/// <value>
	/// The title label value.
	/// </value>
	public string TitleLabel
	{
		get { return TitleLabelProperty.GetValue(); }
		set { TitleLabelProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private count property.
	/// </summary>
	private readonly Property<string> _privateCountProperty = new Property<string>();

	/// <summary>
	/// Gets the count property.
	/// </summary>
	/// <value>
	/// The count property.
	/// </value>
	public Property<string> CountProperty
	{
		get { return _privateCountProperty; }
	}

	/// <summary>
	/// Gets or sets the count value.
	/// </summary>
	/// <value>
	/// The count value.
	/// </value>
	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private count color property.
	/// </summary>
	private readonly Property<string> _privateCountColorProperty = new Property<string>();

	/// <summary>
	/// Gets the count color property.
	/// </summary>
	/// <value>
	/// The count color property.
	/// </value>
	public Property<string> CountColorProperty
	{
		get { return _privateCountColorProperty; }
	}

	/// <summary>
	/// Gets or sets the count color value.
	/// </summary>
	/// <value>
	/// The count color value.
	/// </value>
	public string CountColor
	{
		get { return CountColorProperty.GetValue(); }
		set { CountColorProperty.SetValue(value); }
	}

	/// <summary>
	/// The _private click effect enable property.
	/// </summary>
	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	/// <summary>
	/// Gets the click effect enable property.
	/// </summary>
	/// <value>
	/// The click effect enable property.
	/// </value>
	public Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	/// <summary>
	/// Gets or sets the click effect enable value.
	/// </summary>
	/// <value>
	/// The click effect enable value.
	/// </value>
	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	#endregion

	#region Command Handlers

	/// <summary>
	/// Called when [item clicked].
	/// </summary>
	public void Click()
	{
		SoundManager.Instance.PlaySoundByName("click_base");

		// Handlers receive the resource type of this row.
		if (Clicked != null) Clicked(_type);
	}

	/// <summary>
	/// On press start handler.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	/// <summary>
	/// On press end handler.
	/// </summary>
	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	#endregion

	#region DynamicControl

	/// <summary>
	/// Clean up the panel data.
	/// </summary>
	public override void Clean()
	{
		// Unsubscribing here pairs with the subscription in CreateControls; without it the city
		// manager would keep calling UpdateInfo on a cleaned-up row.
		Core.Game.CityManager.ResourcesChanged -= UpdateInfo;
		base.Clean();
	}

	#endregion

	/// <summary>
	/// Creates the controls.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		TitleLabel = getTitleLabelText();
		Image = GetIcon();
		// The hourly gain is truncated to an int before formatting, so 1234.9 per hour shows as
		// "1,234" with a comma separator.
		Count = string.Format(Language.Stronghold_Dialog.NumberPerHour,
			Helper.FormatNumberWithSeparator(((int)GetCount()), 0, ","));
		// After this, every resource change refreshes the count text until Clean is called.
		Core.Game.CityManager.ResourcesChanged += UpdateInfo;
		// A negative hourly gain is drawn in the red colour, zero and positive in the normal one;
		// the colour is chosen only here, so UpdateInfo does not recolour the row when the sign
		// changes.
		if (GetCount() < 0)
			CountColor = "#8e0802";
		else
			CountColor = "#553615";
	}


	private void UpdateInfo()
	{
		// This refreshes only the text, not CountColor.
		Count = string.Format(Language.Stronghold_Dialog.NumberPerHour,
			Helper.FormatNumberWithSeparator(((int)GetCount()), 0, ","));
	}

	#region Help methods

	private string GetIcon()
	{
		// Resource types without a case, such as the army, get an empty icon name.
		switch (_type)
		{
			case Dictionary.ResourceType.Food:
				return "icon_17_food_production";
			case Dictionary.ResourceType.Iron:
				return "icon_20_metal_production";
			case Dictionary.ResourceType.Silver:
				return "icon_21_silver_production";
			case Dictionary.ResourceType.Stone:
				return "icon_19_stone_production";
			case Dictionary.ResourceType.Wood:
				return "icon_18_wood_production";
		}
		return string.Empty;
	}


	private float GetCount()
	{
		// This reads the current city at call time, so switching cities changes what later updates
		// show.
		return Core.Game.User.CurrentCity.Resources[_type].GainHour;
	}

	/// <summary>
	/// Counts buildings of one type in the current city by scanning all of its buildings; this
	/// method is not called in this class.
	/// </summary>
	private int getBuildingsCount(DictionaryInfo.BuildingType buildingType)
	{
		var count = 0;
		foreach (var buildingData in Core.Game.User.CurrentCity.Buildings)
		{
			if (buildingData.Value.Building.Type == buildingType) count++;
		}
		return count;
	}

	private string getTitleLabelText()
	{
		var buildingName = string.Empty;
		// Types without a case leave the title empty.
		switch (_type)
		{
			case Dictionary.ResourceType.Food:
				buildingName = Language.Common.Food;
				break;
			case Dictionary.ResourceType.Silver:
				buildingName = Language.Common.Silver;
				break;
			case Dictionary.ResourceType.Wood:
				buildingName = Language.Common.Wood;
				break;
			case Dictionary.ResourceType.Stone:
				buildingName = Language.Common.Stone;
				break;
			case Dictionary.ResourceType.Iron:
				buildingName = Language.Common.Metal;
				break;
		}
		return buildingName;
	}

	#endregion
}
