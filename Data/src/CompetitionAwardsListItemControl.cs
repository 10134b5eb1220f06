/*
 * Builds one reward row with a title, a count, and an icon that is either a named sprite or a
 * texture set through SetImage. The PresentData constructor feeds the full switch in
 * CreateControls. The value-and-type constructor sets _noData, which routes CreateControls to
 * ApplyAlternativePresents; that method handles only valour points and resources. All text passes
 * through TitleText and CountValue, which wrap it in one of two NGUI colour tag pairs chosen by
 * _alternateTextColour.
 */
using UnityEngine;

using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionAwardsListItemControl : DynamicControl
{
	private readonly PresentData _present;
	/// <summary>
	/// Selects the second colour pair for both title and count; false unless a constructor is told
	/// otherwise.
	/// </summary>
	private bool _alternateTextColour;
	
	/// <summary>
	/// Set only by the value-and-type constructor and read only by ApplyAlternativePresents.
	/// </summary>
	private int _presentValue;
	private PresentType _presentType;
	private ResourceType _resourceType;
	
	/// <summary>
	/// _increment picks a "+" or "-" prefix for the count. _noData is true only after the
	/// value-and-type constructor, so it decides which CreateControls path runs.
	/// </summary>
	private bool _increment;
	private bool _noData;
	
	private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();

	/// <summary>
	/// When NotURLImage is true, the icon is the sprite named by NotURLImagePath; the two texture
	/// properties instead receive dictionary icons through SetImage.
	/// </summary>
	private readonly EZData.Property<bool> _privateNotURLImageProperty = new EZData.Property<bool>();
	private readonly EZData.Property<string> _privateNotURLImagePathProperty = new EZData.Property<string>();
	private readonly EZData.Property<Texture2D> _privatePresentIconProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privatePresentUnitIconProperty = new EZData.Property<Texture2D>();

	public EZData.Property<string> TitleProperty
	{
		get
		{
			return _privateTitleProperty;
		}	
	}
	
	public string Title
	{
		get
		{
			return TitleProperty.GetValue();
		}	
		set 
		{		
			TitleProperty.SetValue(value);			
		}
	}
	
	public EZData.Property<string> CountProperty
	{
		get
		{
			return _privateCountProperty;
		}	
	}
	
	public string Count
	{
		get
		{
			return CountProperty.GetValue();
		}	
		set 
		{		
			CountProperty.SetValue(value);			
		}
	}
	
	public EZData.Property<bool> NotURLImageProperty
	{
		get
		{
			return _privateNotURLImageProperty;
		}	
	}
	
	public bool NotURLImage
	{
		get
		{
			return NotURLImageProperty.GetValue();
		}	
		set 
		{		
			NotURLImageProperty.SetValue(value);			
		}
	}

	public EZData.Property<string> NotURLImagePathProperty
	{
		get
		{
			return _privateNotURLImagePathProperty;
		}	
	}
	
	public string NotURLImagePath
	{
		get
		{
			return NotURLImagePathProperty.GetValue();
		}	
		set 
		{		
			NotURLImagePathProperty.SetValue(value);			
		}
	}
	
	public EZData.Property<Texture2D> PresentIconProperty
	{
		get
		{
			return _privatePresentIconProperty;
		}	
	}
	
	public Texture2D PresentIcon
	{
		get
		{
			return PresentIconProperty.GetValue();
		}	
		set 
		{		
			PresentIconProperty.SetValue(value);			
		}
	}
	
	public EZData.Property<Texture2D> PresentUnitIconProperty
	{
		get
		{
			return _privatePresentUnitIconProperty;
		}	
	}
	
	public Texture2D PresentUnitIcon
	{
		get
		{
			return PresentUnitIconProperty.GetValue();
		}	
		set 
		{		
			PresentUnitIconProperty.SetValue(value);			
		}
	}
	
	public CompetitionAwardsListItemControl(int presentValue, PresentType presentType, ResourceType resourceType = ResourceType.NONE, 
	                                        bool increment = true, bool alternateTextColour = false) : base("Competitions/CompetitionAwardsListItemControl")
	{
		// Marks the row as built from separate values, so CreateControls never reads _present,
		// which stays null here.
		_noData = true;
		_presentValue = presentValue;
		_presentType = presentType;
		_resourceType = resourceType;
		_increment = increment;
		_alternateTextColour = alternateTextColour;
	}
	
	public CompetitionAwardsListItemControl(PresentData present, bool alternateTextColour = false) : base("Competitions/CompetitionAwardsListItemControl")
	{
		_present = present;
		_alternateTextColour = alternateTextColour;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		if(_noData)
		{
			ApplyAlternativePresents();
			return;
		}

		// Countable rewards (items, units, materials) switch the prefix to "x", so three items
		// show "x" before the formatted 3; every other type shows "+".
		string sign = "+";
		switch (_present.Type)
		{
			case PresentType.XP:
				TitleText = Language.Common.Experience;
				NotURLImage = true;
				NotURLImagePath = "icon_01_xp";
				break;
			case PresentType.GOLD:
				TitleText = Language.Common.Gold;
				NotURLImage = true;
				NotURLImagePath = "resource_gold";
				break;
			// The item title comes from the localized name table by item id, and the icon is the
			// item dictionary's URL placed into PresentIconProperty.
			case PresentType.ITEM:
				sign = "x";
				TitleText = (string)Language.Items.Name[_present.ItemId];
				SetImage(PresentIconProperty, Core.Game.Dictionary.Items[_present.ItemId].IconURL);
				break;
			case PresentType.RESOURCE:
				// The sprite flag is set before the inner switch, so a resource type not listed
				// here gets the flag but no title or path.
				NotURLImage = true;
				switch (_present.Resource)
				{
					case ResourceType.WOOD:
						TitleText = Language.Common.Wood;
						NotURLImagePath = "icon_18_wood_production";
						break;
					case ResourceType.STONE:
						TitleText = Language.Common.Stone;
						NotURLImagePath = "icon_19_stone_production";
						break;
					case ResourceType.METAL:
						TitleText = Language.Common.Metal;
						NotURLImagePath = "icon_20_metal_production";
						break;
					case ResourceType.FOOD:
						TitleText = Language.Common.Food;
						NotURLImagePath = "icon_17_food_production";
						break;
					case ResourceType.SILVER:
						TitleText = Language.Common.Silver;
						NotURLImagePath = "icon_21_silver_production";
						break;
				}
				break;
			case PresentType.UNIT:
				sign = "x";
				// Unit icons go to PresentUnitIconProperty rather than PresentIconProperty.
				TitleText = Language.Units.Name[(int)_present.UnitId].ToString();
				SetImage(PresentUnitIconProperty, Core.Game.Dictionary.Units[_present.UnitId].Icon);
				break;
			case PresentType.MATERIAL:
				sign = "x";
				TitleText = Language.Materials.Name[(int)_present.MaterialType].ToString();
				SetImage(PresentIconProperty, Core.Game.Dictionary.Materials[_present.MaterialType].Icon);
				break;
			case PresentType.VIP_POINTS:
				TitleText = Language.Bank_Dialog.VipPoints;
				NotURLImage = true;
				NotURLImagePath = "icon_75_vip_points";
				break;
			case PresentType.LOYALTY:
				TitleText = Language.Common.PointsOfLoyalty;
				NotURLImage = true;
				NotURLImagePath = "loyalnost";
				break;
			case PresentType.BRAVERY:
				TitleText = Language.Common.PointsOfValour;
				NotURLImage = true;
				NotURLImagePath = "doblest";
				break;
			default:
				// An unlisted present type shows its enum name as the title and sets no icon.
				TitleText = _present.Type.ToString();
				break;
		}

		// The value is formatted with no decimals and a comma separator.
		CountValue = sign + Helper.FormatNumberWithSeparator(_present.Value, 0, ",");
	}
	
	private void ApplyAlternativePresents()
	{
		// Only BRAVERY and RESOURCE set a title and icon; any other type gets just the count.
		switch (_presentType)
		{
			case PresentType.BRAVERY:
				TitleText = Language.Common.PointsOfValour;
				NotURLImage = true;
				NotURLImagePath = "doblest";
				break;
			case PresentType.RESOURCE:
				NotURLImage = true;
				switch (_resourceType)
				{
					case ResourceType.WOOD:
						TitleText = Language.Common.Wood;
						NotURLImagePath = "icon_18_wood_production";
						break;
					case ResourceType.STONE:
						TitleText = Language.Common.Stone;
						NotURLImagePath = "icon_19_stone_production";
						break;
					case ResourceType.METAL:
						TitleText = Language.Common.Metal;
						NotURLImagePath = "icon_20_metal_production";
						break;
					case ResourceType.FOOD:
						TitleText = Language.Common.Food;
						NotURLImagePath = "icon_17_food_production";
						break;
					case ResourceType.SILVER:
						TitleText = Language.Common.Silver;
						NotURLImagePath = "icon_21_silver_production_color";
						break;
				}
				break;
		}

		// With _increment false and a value of 250, the count is "-" followed by the formatted
		// 250.
		CountValue = (_increment ? "+" : "-") + Helper.FormatNumberWithSeparator(_presentValue, 0, ",");
	}
	
	private string TitleText
	{
		set
		{
			// Write-only setter that wraps the text in an NGUI colour tag; "[-]" closes the tag so
			// later text does not inherit the colour.
			Title = (!_alternateTextColour ? "[553615]" : "[dca563]") + value + "[-]";
		}
	}
	
	private string CountValue
	{
		set
		{
			Count = (!_alternateTextColour ? "[8E0802]" : "[ffe49c]") + value + "[-]";
		}
	}
}
