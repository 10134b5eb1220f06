/*
 * Turns one PresentData reward into display values for a report entry. CreateControls branches on
 * the present's type to fill Name with colour-tagged localized text, choose where the icon comes
 * from, and set the border and background flags, then writes Value from the present's amount.
 * Fixed icons come from SetImageFromResource. Dictionary icons of items, units and materials go
 * through SetImage with NotURLImage false. Several point types set NotURLImage true with only a
 * path name. The view reads every result through the paired Property members.
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using UnityEngine;

/// <summary>
/// One gain entry in a report. It shows a coloured name, an icon and a value prefixed by "+" for
/// amounts or "x" for counts of items, units and materials.
/// </summary>
public class ReportMailGainItem : ReportMailBattleBlock
{
	/// <summary>
	/// Fixed at construction and read only in CreateControls, so every display value of this entry
	/// is derived from this one present.
	/// </summary>
	private readonly PresentData _present;

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	/// <summary>
	/// Set true by Gold, Bonus, LoyaltyPoint, ValourPoint and unhandled types, none of which load
	/// anything into ImageProperty. Item, Unit and Material set it false and do load an icon into
	/// ImageProperty.
	/// </summary>
	private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();

	private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();

	private readonly Property<Texture2D> _privateImageBackgroundProperty = new Property<Texture2D>();

	/// <summary>
	/// Set true for Experience, every listed resource, Material, LoyaltyPoint and ValourPoint.
	/// Gold, Item, Unit, Bonus and the default case leave it unset.
	/// </summary>
	private readonly Property<bool> _privateShowBorderProperty = new Property<bool>();

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<string> _privateValueProperty = new Property<string>();

	public Property<Texture2D> ImageProperty
	{
		get
		{
			return _privateImageProperty;
		}
	}

	public Texture2D Image
	{
		get
		{
			return ImageProperty.GetValue();
		}
		set
		{
			ImageProperty.SetValue(value);
		}
	}

	public Property<bool> NotURLImageProperty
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

	public Property<string> NotURLImagePathProperty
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

	public Property<Texture2D> ImageBackgroundProperty
	{
		get
		{
			return _privateImageBackgroundProperty;
		}
	}

	public Texture2D ImageBackground
	{
		get
		{
			return ImageBackgroundProperty.GetValue();
		}
		set
		{
			ImageBackgroundProperty.SetValue(value);
		}
	}

	public Property<bool> ShowBorderProperty
	{
		get
		{
			return _privateShowBorderProperty;
		}
	}

	public bool ShowBorder
	{
		get
		{
			return ShowBorderProperty.GetValue();
		}
		set
		{
			ShowBorderProperty.SetValue(value);
		}
	}

	public Property<string> NameProperty
	{
		get
		{
			return _privateNameProperty;
		}
	}

	public string Name
	{
		get
		{
			return NameProperty.GetValue();
		}
		set
		{
			NameProperty.SetValue(value);
		}
	}

	public Property<string> ValueProperty
	{
		get
		{
			return _privateValueProperty;
		}
	}

	public string Value
	{
		get
		{
			return ValueProperty.GetValue();
		}
		set
		{
			ValueProperty.SetValue(value);
		}
	}

	public ReportMailGainItem(PresentData present)
		: base("ReportMailGainItem")
	{
		_present = present;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = true;
		// Item, Unit and Material switch the prefix to "x". Every other type keeps "+".
		string prefix = "+";
		switch (_present.Type)
		{
		case PresentType.Experience:
			// Names are wrapped in a DCA563 colour tag closed by [-], the tag markup NGUI labels
			// read.
			Name = "[DCA563]" + Language.Common.Experience + "[-]";
			ShowBorder = true;
			SetImageFromResource(ImageProperty, "market/market_experience");
			break;
		// Gold sets no NotURLImagePath and loads no image; it only raises NotURLImage.
		case PresentType.Gold:
			Name = "[DCA563]" + Language.Common.Gold + "[-]";
			NotURLImage = true;
			break;
		// The item id indexes both the localized item names and the game dictionary, and the
		// dictionary entry supplies the icon URL passed to SetImage.
		case PresentType.Item:
			prefix = "x";
			Name = "[DCA563]" + (string)Language.Items.Name[_present.ItemId] + "[-]";
			NotURLImage = false;
			SetImage(ImageProperty, Core.Game.Dictionary.Items[_present.ItemId].IconURL);
			break;
		case PresentType.Resource:
			// Coin is shown with the Silver label and the market_silver icon. A resource type not
			// listed here sets neither Name nor an image, so only Value is filled.
			switch (_present.Resource)
			{
			case ResourceType.Wood:
				Name = "[DCA563]" + Language.Common.Wood + "[-]";
				ShowBorder = true;
				SetImageFromResource(ImageProperty, "market/market_wood");
				break;
			case ResourceType.Stone:
				ShowBorder = true;
				Name = "[DCA563]" + Language.Common.Stone + "[-]";
				SetImageFromResource(ImageProperty, "market/market_stone");
				break;
			case ResourceType.Metal:
				ShowBorder = true;
				Name = "[DCA563]" + Language.Common.Metal + "[-]";
				SetImageFromResource(ImageProperty, "market/market_metal");
				break;
			case ResourceType.Food:
				ShowBorder = true;
				Name = "[DCA563]" + Language.Common.Food + "[-]";
				SetImageFromResource(ImageProperty, "market/market_food");
				break;
			case ResourceType.Coin:
				ShowBorder = true;
				Name = "[DCA563]" + Language.Common.Silver + "[-]";
				SetImageFromResource(ImageProperty, "market/market_silver");
				break;
			}
			break;
		case PresentType.Unit:
			prefix = "x";
			// The localized unit name is looked up by the unit id. When that key is absent, the
			// dictionary's unit name is used.
			Name = ((!Language.Units.Name.ContainsKey(((int)_present.UnitId).ToString())) ? ("[DCA563]" + Core.Game.Dictionary.Units[_present.UnitId].Name + "[-]") : ("[DCA563]" + Language.Units.Name[(int)_present.UnitId].ToString() + "[-]"));
			// Unit icons come from the dictionary entry's Icon field through SetImage, the same
			// route materials use.
			NotURLImage = false;
			SetImage(ImageProperty, Core.Game.Dictionary.Units[_present.UnitId].Icon);
			break;
		case PresentType.Material:
			ShowBorder = true;
			prefix = "x";
			// Each material class gets its own colour for the class label after the name. A class
			// not listed here leaves Name unset, but the icon and background are still set.
			switch (_present.MaterialClassType)
			{
			case MaterialClassType.Legendary:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [efba00](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[efba00]";
				break;
			case MaterialClassType.Epic:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [84268f](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[84268f]";
				break;
			case MaterialClassType.Magic:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [1860aa](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[1860aa]";
				break;
			case MaterialClassType.Unusual:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [46870d](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[46870d]";
				break;
			case MaterialClassType.Usual:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [ffffff](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[ffffff]";
				break;
			case MaterialClassType.Simple:
				Name = "[DCA563]" + (string)Language.Materials.Name[(int)_present.MaterialType] + "[-] [7d7d7d](" + (string)Language.Forge_Dialog.Material_Types[(int)_present.MaterialClassType] + ")[7d7d7d]";
				break;
			}
			NotURLImage = false;
			// The icon depends only on the material type, while the background below depends only
			// on the class.
			SetImage(ImageProperty, Core.Game.Dictionary.Materials[_present.MaterialType].Icon);
			// The background asset name ends with the class's numeric value. For example, a class
			// with value 3 loads "little_material_background3".
			SetImageFromResource(ImageBackgroundProperty, "materialClassBackground/little_material_background" + (int)_present.MaterialClassType);
			break;
		// Bonus presents are shown as VIP points with a fixed icon name. LoyaltyPoint and
		// ValourPoint follow the same pattern but also turn on the border.
		case PresentType.Bonus:
			Name = "[DCA563]" + Language.Bank_Dialog.VipPoints + "[-]";
			NotURLImage = true;
			NotURLImagePath = "icon_75_vip_points";
			break;
		case PresentType.LoyaltyPoint:
			ShowBorder = true;
			Name = "[DCA563]" + Language.Common.PointsOfLoyalty + "[-]";
			NotURLImage = true;
			NotURLImagePath = "loyalnost";
			break;
		case PresentType.ValourPoint:
			ShowBorder = true;
			Name = "[DCA563]" + Language.Common.PointsOfValour + "[-]";
			NotURLImage = true;
			NotURLImagePath = "doblest";
			break;
		// Unhandled present types show the raw enum name and no image.
		default:
			Name = _present.Type.ToString();
			NotURLImage = true;
			break;
		}
		// The value is formatted with "," as the thousands separator and no decimals. For example,
		// 12500 becomes "+12,500", or "x12,500" for a count.
		Value = prefix + Helper.FormatNumberWithSeparator(_present.Value, 0, ",");
	}
}
