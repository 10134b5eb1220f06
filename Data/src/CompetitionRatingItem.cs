/*
 * Shows one reward as a row with a title, an icon and an amount. CreateControls switches on the
 * reward type. Experience, gold, resources, VIP points and the two point types use a built-in
 * sprite named by NotURLImagePath. Items, units and materials get a texture through SetImage from
 * an icon reference found in the game dictionary by the reward's id. Items, units and materials
 * show their amount with an "x" prefix, and every other type shows it with "+".
 */
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CompetitionRatingItem : DynamicControl
{
	/// <summary>
	/// Reward shown by this row; read only once, in CreateControls.
	/// </summary>
	private readonly PresentData _present;
	private readonly Property<string> _privateTitleProperty = new Property<string>();
	private readonly Property<string> _privateCountProperty = new Property<string>();
	/// <summary>
	/// When NotURLImage is true the icon is the sprite named by NotURLImagePath; otherwise
	/// PresentIcon is filled through SetImage.
	/// </summary>
	private readonly Property<bool> _privateNotURLImageProperty = new Property<bool>();
	private readonly Property<string> _privateNotURLImagePathProperty = new Property<string>();
	private readonly Property<Texture2D> _privatePresentIconProperty = new Property<Texture2D>();
	
	public CompetitionRatingItem(PresentData present)
		: base(@"Competitions/CompetitionRatingItem")
	{
		_present = present;
	}
	
	public Property<string> TitleProperty
	{
		get { return _privateTitleProperty; }
	}

	public string Title
	{
		get { return TitleProperty.GetValue(); }
		set { TitleProperty.SetValue(value); }
	}

	public Property<string> CountProperty
	{
		get { return _privateCountProperty; }
	}

	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public Property<bool> NotURLImageProperty
	{
		get { return _privateNotURLImageProperty; }
	}

	public bool NotURLImage
	{
		get { return NotURLImageProperty.GetValue(); }
		set { NotURLImageProperty.SetValue(value); }
	}

	public Property<string> NotURLImagePathProperty
	{
		get { return _privateNotURLImagePathProperty; }
	}

	public string NotURLImagePath
	{
		get { return NotURLImagePathProperty.GetValue(); }
		set { NotURLImagePathProperty.SetValue(value); }
	}

	public Property<Texture2D> PresentIconProperty
	{
		get { return _privatePresentIconProperty; }
	}

	public Texture2D PresentIcon
	{
		get { return PresentIconProperty.GetValue(); }
		set { PresentIconProperty.SetValue(value); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// "+" is the default, so types that never set countText, such as Resource, VipPoints, the
		// point types and unknown types, still get "+".
		var countText = "+";
		switch (_present.Type)
		{
			case PresentType.Experience:
				countText = "+";
				Title = Language.Common.Experience;
				NotURLImage = true;
				NotURLImagePath = "icon_01_xp";
				break;
			case PresentType.Gold:
				countText = "+";
				Title = Language.Common.Gold;
				NotURLImage = true;
				NotURLImagePath = "resource_gold";
				break;
			// Item ids index both the name table and the dictionary, so an id must be present in
			// both for this row to build.
			case PresentType.Item:
				countText = "x";
				Title = (string)Language.Items.Name[_present.ItemId];
				SetImage(PresentIconProperty, Core.Game.Dictionary.Items[_present.ItemId].IconURL);
				break;
			case PresentType.Resource:
				// The built-in sprite is chosen before the inner switch, so a resource type not
				// listed here leaves Title unset and NotURLImagePath empty.
				NotURLImage = true;
				switch (_present.Resource)
				{
					case ResourceType.Wood:
						Title = Language.Common.Wood;
						NotURLImagePath = "icon_18_wood_production";
						break;
					case ResourceType.Stone:
						Title = Language.Common.Stone;
						NotURLImagePath = "icon_19_stone_production";
						break;
					case ResourceType.Metal:
						Title = Language.Common.Metal;
						NotURLImagePath = "icon_20_metal_production";
						break;
					case ResourceType.Food:
						Title = Language.Common.Food;
						NotURLImagePath = "icon_17_food_production";
						break;
					case ResourceType.Silver:
						Title = Language.Common.Silver;
						NotURLImagePath = "icon_21_silver_production";
						break;
				}
				break;

			// The unit id is cast to int to index the name table but is used as is for the
			// dictionary; materials below follow the same pattern.
			case PresentType.Unit:
				countText = "x";
				Title = Language.Units.Name[(int)_present.UnitId].ToString();
				SetImage(PresentIconProperty, Core.Game.Dictionary.Units[_present.UnitId].Icon);
				break;

			case PresentType.Material:
				countText = "x";
				Title = Language.Materials.Name[(int)_present.MaterialType].ToString();
				SetImage(PresentIconProperty, Core.Game.Dictionary.Materials[_present.MaterialType].Icon);
				break;

			case PresentType.VipPoints:
				Title = Language.Bank_Dialog.VipPoints;
				NotURLImage = true;
				NotURLImagePath = "icon_75_vip_points";
				break;			
				
			case PresentType.NobilityPoints:
				Title = Language.Common.PointsOfLoyalty;
				NotURLImage = true;
				NotURLImagePath = "loyalnost";
				break;

			case PresentType.BravePoints:
				Title = Language.Common.PointsOfValour;
				NotURLImage = true;
				NotURLImagePath = "doblest";
				break;

			// Unknown types use the enum name as the title and set no image at all.
			default:
				Title = _present.Type.ToString();
				break;
		}
		// Example: an Item reward of value 3 gives "x3", and Gold gives "+" followed by the value
		// formatted with separators.
		Count = countText + Helper.FormatNumberWithSeparator(_present.Value, 0);
	}
}
