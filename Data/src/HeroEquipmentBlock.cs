/*
 * Drives the hero equipment block, a bindable view model for the hero of the city in Data.CityId.
 * It shows the hero's level, name, experience bar, free points and skin model, plus six equipment
 * slots, and routes button clicks to panels. CreateControls subscribes to four hero manager events
 * and Clean removes the same handlers. Every one of those events ends in UpdateControls, which
 * rereads the city's hero and rewrites the bound properties. Slot ids 1 to 6 tie GetWearedArmor,
 * the per-slot branches in UpdateControls and the ProtectionType switch in ShowInventory together.
 * ShowInventory opens the inventory for a slot or, when nothing fits it, offers the forge instead.
 */
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class HeroEquipmentBlock : DynamicControl
{
	/// <summary>
	/// Each field below is an EZData property the layout binds to. The public members further down
	/// expose each one twice: as the Property object for binding, and as a plain value read and
	/// written through GetValue and SetValue.
	/// </summary>
	private readonly Property<Sprite> _privateHeroModelProperty = new Property<Sprite>();

	private readonly Property<int> _privateLevelProperty = new Property<int>();

	private readonly Property<string> _privateNameProperty = new Property<string>();

	private readonly Property<float> _privateExpSliderValueProperty = new Property<float>();

	private readonly Property<bool> _privateExpVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateExpTextProperty = new Property<string>();

	private readonly Property<int> _privateFreePointsProperty = new Property<int>();

	private readonly Property<Texture2D> _privateChangeNameIconProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateChangeSkinIconProperty = new Property<Texture2D>();

	/// <summary>
	/// Every slot has three properties that UpdateControls sets together: an item icon, a flag for
	/// the empty-slot background and a class-type background texture.
	/// </summary>
	private readonly Property<Texture2D> _privateWearedHeadImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedHeadBackVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateWearedHeadClassTypeProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateWearedArmorImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedArmorBackVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateWearedArmorClassTypeProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateWearedBootsImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedBootsBackVisibleProperty = new Property<bool>();

	/// <summary>
	/// Backing field for WearedBootsClassTypeProperty. UpdateControls writes to it directly under
	/// this spelling.
	/// </summary>
	private readonly Property<Texture2D> _privateWearedBottsClassTypeProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateWearedWeaponImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedWeaponBackVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateWearedWeaponClassTypeProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateWearedAccessoriesLeftImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedAccessoriesLeftBackVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateWearedAccessoriesLeftClassTypeProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateWearedAccessoriesRightImageProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateWearedAccessoriesRightBackVisibleProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateWearedAccessoriesRightClassTypeProperty = new Property<Texture2D>();

	/// <summary>
	/// Fixed value handed out by PreferableSize.
	/// </summary>
	private readonly Point _size = new Point(740, 0, 0);

	public HeroEquipmentBlock()
		: base("Hero/EquipmentBlock")
	{
	}

	/// <summary>
	/// Binding target for the hero's skin sprite. UpdateControls fills it through SetImage on the
	/// backing field, not through the HeroModel setter.
	/// </summary>
	public Property<Sprite> HeroModelProperty
	{
		get
		{
			return _privateHeroModelProperty;
		}
	}

	public Sprite HeroModel
	{
		get
		{
			return HeroModelProperty.GetValue();
		}
		set
		{
			HeroModelProperty.SetValue(value);
		}
	}

	public Property<int> LevelProperty
	{
		get
		{
			return _privateLevelProperty;
		}
	}

	public int Level
	{
		get
		{
			return LevelProperty.GetValue();
		}
		set
		{
			LevelProperty.SetValue(value);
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

	public Property<float> ExpSliderValueProperty
	{
		get
		{
			return _privateExpSliderValueProperty;
		}
	}

	/// <summary>
	/// Fill fraction of the experience bar. UpdateControls sets it to Xp divided by the next
	/// level's Xp, or to 1 when there is no next level.
	/// </summary>
	public float ExpSliderValue
	{
		get
		{
			return ExpSliderValueProperty.GetValue();
		}
		set
		{
			ExpSliderValueProperty.SetValue(value);
		}
	}

	public Property<bool> ExpVisibleProperty
	{
		get
		{
			return _privateExpVisibleProperty;
		}
	}

	/// <summary>
	/// UpdateControls sets this to true on every refresh.
	/// </summary>
	public bool ExpVisible
	{
		get
		{
			return ExpVisibleProperty.GetValue();
		}
		set
		{
			ExpVisibleProperty.SetValue(value);
		}
	}

	public Property<string> ExpTextProperty
	{
		get
		{
			return _privateExpTextProperty;
		}
	}

	/// <summary>
	/// Text of the form "current / required", or empty when there is no next level.
	/// </summary>
	public string ExpText
	{
		get
		{
			return ExpTextProperty.GetValue();
		}
		set
		{
			ExpTextProperty.SetValue(value);
		}
	}

	public Property<int> FreePointsProperty
	{
		get
		{
			return _privateFreePointsProperty;
		}
	}

	/// <summary>
	/// Copied from the hero's FreePoints on each refresh.
	/// </summary>
	public int FreePoints
	{
		get
		{
			return FreePointsProperty.GetValue();
		}
		set
		{
			FreePointsProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ChangeNameIconProperty
	{
		get
		{
			return _privateChangeNameIconProperty;
		}
	}

	public Texture2D ChangeNameIcon
	{
		get
		{
			return ChangeNameIconProperty.GetValue();
		}
		set
		{
			ChangeNameIconProperty.SetValue(value);
		}
	}

	public Property<Texture2D> ChangeSkinIconProperty
	{
		get
		{
			return _privateChangeSkinIconProperty;
		}
	}

	public Texture2D ChangeSkinIcon
	{
		get
		{
			return ChangeSkinIconProperty.GetValue();
		}
		set
		{
			ChangeSkinIconProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedHeadImageProperty
	{
		get
		{
			return _privateWearedHeadImageProperty;
		}
	}

	public Texture2D WearedHeadImage
	{
		get
		{
			return WearedHeadImageProperty.GetValue();
		}
		set
		{
			WearedHeadImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedHeadBackVisibleProperty
	{
		get
		{
			return _privateWearedHeadBackVisibleProperty;
		}
	}

	/// <summary>
	/// True when slot 1 holds no armor, so the empty-slot background shows in place of an item.
	/// </summary>
	public bool WearedHeadBackVisible
	{
		get
		{
			return WearedHeadBackVisibleProperty.GetValue();
		}
		set
		{
			WearedHeadBackVisibleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedHeadClassTypeProperty
	{
		get
		{
			return _privateWearedHeadClassTypeProperty;
		}
	}

	public Texture2D WearedHeadClassType
	{
		get
		{
			return WearedHeadClassTypeProperty.GetValue();
		}
		set
		{
			WearedHeadClassTypeProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedArmorImageProperty
	{
		get
		{
			return _privateWearedArmorImageProperty;
		}
	}

	public Texture2D WearedArmorImage
	{
		get
		{
			return WearedArmorImageProperty.GetValue();
		}
		set
		{
			WearedArmorImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedArmorBackVisibleProperty
	{
		get
		{
			return _privateWearedArmorBackVisibleProperty;
		}
	}

	public bool WearedArmorBackVisible
	{
		get
		{
			return WearedArmorBackVisibleProperty.GetValue();
		}
		set
		{
			WearedArmorBackVisibleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedArmorClassTypeProperty
	{
		get
		{
			return _privateWearedArmorClassTypeProperty;
		}
	}

	public Texture2D WearedArmorClassType
	{
		get
		{
			return WearedArmorClassTypeProperty.GetValue();
		}
		set
		{
			WearedArmorClassTypeProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedBootsImageProperty
	{
		get
		{
			return _privateWearedBootsImageProperty;
		}
	}

	public Texture2D WearedBootsImage
	{
		get
		{
			return WearedBootsImageProperty.GetValue();
		}
		set
		{
			WearedBootsImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedBootsBackVisibleProperty
	{
		get
		{
			return _privateWearedBootsBackVisibleProperty;
		}
	}

	public bool WearedBootsBackVisible
	{
		get
		{
			return WearedBootsBackVisibleProperty.GetValue();
		}
		set
		{
			WearedBootsBackVisibleProperty.SetValue(value);
		}
	}

	/// <summary>
	/// The public name says Boots while the backing field is _privateWearedBottsClassTypeProperty.
	/// Both refer to the same object.
	/// </summary>
	public Property<Texture2D> WearedBootsClassTypeProperty
	{
		get
		{
			return _privateWearedBottsClassTypeProperty;
		}
	}

	public Texture2D WearedBootsClassType
	{
		get
		{
			return WearedBootsClassTypeProperty.GetValue();
		}
		set
		{
			WearedBootsClassTypeProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedWeaponImageProperty
	{
		get
		{
			return _privateWearedWeaponImageProperty;
		}
	}

	public Texture2D WearedWeaponImage
	{
		get
		{
			return WearedWeaponImageProperty.GetValue();
		}
		set
		{
			WearedWeaponImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedWeaponBackVisibleProperty
	{
		get
		{
			return _privateWearedWeaponBackVisibleProperty;
		}
	}

	public bool WearedWeaponBackVisible
	{
		get
		{
			return WearedWeaponBackVisibleProperty.GetValue();
		}
		set
		{
			WearedWeaponBackVisibleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedWeaponClassTypeProperty
	{
		get
		{
			return _privateWearedWeaponClassTypeProperty;
		}
	}

	public Texture2D WearedWeaponClassType
	{
		get
		{
			return WearedWeaponClassTypeProperty.GetValue();
		}
		set
		{
			WearedWeaponClassTypeProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedAccessoriesLeftImageProperty
	{
		get
		{
			return _privateWearedAccessoriesLeftImageProperty;
		}
	}

	public Texture2D WearedAccessoriesLeftImage
	{
		get
		{
			return WearedAccessoriesLeftImageProperty.GetValue();
		}
		set
		{
			WearedAccessoriesLeftImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedAccessoriesLeftBackVisibleProperty
	{
		get
		{
			return _privateWearedAccessoriesLeftBackVisibleProperty;
		}
	}

	public bool WearedAccessoriesLeftBackVisible
	{
		get
		{
			return WearedAccessoriesLeftBackVisibleProperty.GetValue();
		}
		set
		{
			WearedAccessoriesLeftBackVisibleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedAccessoriesLeftClassTypeProperty
	{
		get
		{
			return _privateWearedAccessoriesLeftClassTypeProperty;
		}
	}

	public Texture2D WearedAccessoriesLeftClassType
	{
		get
		{
			return WearedAccessoriesLeftClassTypeProperty.GetValue();
		}
		set
		{
			WearedAccessoriesLeftClassTypeProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedAccessoriesRightImageProperty
	{
		get
		{
			return _privateWearedAccessoriesRightImageProperty;
		}
	}

	public Texture2D WearedAccessoriesRightImage
	{
		get
		{
			return WearedAccessoriesRightImageProperty.GetValue();
		}
		set
		{
			WearedAccessoriesRightImageProperty.SetValue(value);
		}
	}

	public Property<bool> WearedAccessoriesRightBackVisibleProperty
	{
		get
		{
			return _privateWearedAccessoriesRightBackVisibleProperty;
		}
	}

	public bool WearedAccessoriesRightBackVisible
	{
		get
		{
			return WearedAccessoriesRightBackVisibleProperty.GetValue();
		}
		set
		{
			WearedAccessoriesRightBackVisibleProperty.SetValue(value);
		}
	}

	public Property<Texture2D> WearedAccessoriesRightClassTypeProperty
	{
		get
		{
			return _privateWearedAccessoriesRightClassTypeProperty;
		}
	}

	public Texture2D WearedAccessoriesRightClassType
	{
		get
		{
			return WearedAccessoriesRightClassTypeProperty.GetValue();
		}
		set
		{
			WearedAccessoriesRightClassTypeProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Ignores the click while PanelManager reports a panel opening, so a click during a transition
	/// opens nothing. Otherwise it plays the click sound and opens the rename panel for this city.
	/// </summary>
	public void ChangeNameClick()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroChangeName(Data.CityId);
	}

	/// <summary>
	/// Uses the same opening guard as ChangeNameClick, then opens the skin-change panel for this
	/// city.
	/// </summary>
	public void ChangeViewClick()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroChangeView(Data.CityId);
	}

	/// <summary>
	/// Handles a click on an equipment slot. data must be a boxed int slot id, because unboxing
	/// anything else throws InvalidCastException. The switch maps ids 1 to 6 onto ProtectionType: 5
	/// and 6 both become Trinket, and any other id falls back to Armor.
	/// </summary>
	public void ShowInventory(object data)
	{
		int slotId = (int)data;
		ProtectionType protectionType;
		switch (slotId)
		{
		case 1:
			protectionType = ProtectionType.Helmet;
			break;
		case 2:
			protectionType = ProtectionType.Armor;
			break;
		case 3:
			protectionType = ProtectionType.Boots;
			break;
		case 4:
			protectionType = ProtectionType.Weapon;
			break;
		case 5:
			protectionType = ProtectionType.Trinket;
			break;
		case 6:
			protectionType = ProtectionType.Trinket;
			break;
		default:
			protectionType = ProtectionType.Armor;
			break;
		}
		// offerForge stays true only when the user owns no item of this protection type and the slot
		// is empty. Only then is the forge offered instead of the inventory.
		bool offerForge = true;
		// Scans every armor the user owns. An entry whose Id is missing from the armor dictionary
		// is logged and skipped, so it never counts as a match. The first item whose dictionary
		// ProtectionType equals the slot's type ends the scan.
		foreach (KeyValuePair<int, ArmorData> item in Core.Game.User.Armor)
		{
			if (!Core.Game.Dictionary.Armors.ContainsKey(item.Value.Id))
			{
				Debug.LogWarning(" -- HeroEquipmentBlock: Dictionary armor not found: armor.Value.Id=" + item.Value.Id);
				continue;
			}
			Armor armor = Core.Game.Dictionary.Armors[item.Value.Id];
			if (armor.ProtectionType == protectionType)
			{
				offerForge = false;
				break;
			}
		}
		// Example: the user owns no helmets, but slot 1 already holds one. GetWearedArmor(1) is
		// then non-null, so the inventory still opens and lists the worn item.
		offerForge = offerForge && GetWearedArmor(slotId) == null;
		SoundManager.Instance.PlaySoundByName("click_base");
		if (offerForge)
		{
			// The confirm delegate closes the alerts and opens the craft panel. If the active
			// panel is a BuildingPanel, it switches to tab index 2 and selects the slot's
			// protection type there. The decline button calls PanelManager.Back.
			PanelManager.OpenAlertDialog(string.Empty, string.Format(Language.Message.YouHaventItemsSuitableForSlotNWouldYouLikeToGoToItemCreationInForge, Helper.GetLocalizedProtectionType(slotId)), delegate
			{
				PanelManager.CloseAlerts();
				PanelManager.OpenCraft();
				BuildingPanel buildingPanel = PanelManager.Instance.ActivePanel as BuildingPanel;
				if (buildingPanel != null)
				{
					buildingPanel.SetTab(2);
					CraftContent craftContent = buildingPanel.GetTabByIndex(2) as CraftContent;
					craftContent.SelectTab(protectionType);
				}
			}, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}
		else
		{
			// The raw slotId is passed along with the protection type, because slots 5 and 6 share
			// Trinket and only the id tells them apart.
			PanelManager.ShowHeroInventory(Data.CityId, protectionType, slotId);
		}
	}

	/// <summary>
	/// Unlike the change-name and change-view clicks, this one has no panel-opening guard.
	/// </summary>
	public void PlusClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroXpItems();
	}

	public void CharacteristicsClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroCharacteristics(Data.CityId);
	}

	public void SkillsClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.ShowHeroSkills(Data.CityId);
	}

	/// <summary>
	/// Always reports the fixed _size value, whatever the hero or slot state.
	/// </summary>
	public override Point PreferableSize
	{
		get
		{
			return _size;
		}
	}

	/// <summary>
	/// Subscribes only after the base has built its controls. Three events share
	/// HeroManagerOnHeroChanged, and the XP event has its own parameterless handler. Clean must
	/// remove exactly these four, or the manager keeps holding this block and keeps updating it.
	/// </summary>
	protected override void CreateControls()
	{
		base.CreateControls();
		Core.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroArmorChanged += HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroLevelChanged += HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroXpChanged += HeroManagerOnHeroXpChanged;
	}

	/// <summary>
	/// Mirrors CreateControls handler for handler.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		Core.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroArmorChanged -= HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroLevelChanged -= HeroManagerOnHeroChanged;
		Core.Game.HeroManager.HeroXpChanged -= HeroManagerOnHeroXpChanged;
	}

	private void HeroManagerOnHeroXpChanged()
	{
		UpdateControls();
	}

	/// <summary>
	/// The int argument carried by the three shared events is ignored, and the block rereads
	/// everything.
	/// </summary>
	private void HeroManagerOnHeroChanged(int data)
	{
		UpdateControls();
	}

	/// <summary>
	/// Rebuilds every bound value from the city's current hero. Level is assigned to the property
	/// and to the local in one expression, and the local drives the next-level lookup.
	/// </summary>
	protected override void UpdateControls()
	{
		base.UpdateControls();
		CityData city = Core.Game.User.GetCity(Data.CityId);
		int level = (Level = city.Hero.Level);
		Name = city.Hero.Name;
		ExpVisible = true;
		HeroLevel value;
		// No HeroLevels entry for level + 1 means the hero has no next level. The bar is then
		// shown full and the text is cleared.
		if (!Core.Game.Dictionary.HeroLevels.TryGetValue(level + 1, out value))
		{
			ExpSliderValue = 1f;
			ExpText = string.Empty;
		}
		else
		{
			// The float cast avoids integer division. Example: Xp 250 against a next-level
			// requirement of 1000 gives 0.25. ExpText formats both numbers through
			// Helper.FormatNumberWithSeparator.
			ExpSliderValue = (float)city.Hero.Xp / value.Xp;
			ExpText = string.Format("{0} / {1}", Helper.FormatNumberWithSeparator((float)city.Hero.Xp), Helper.FormatNumberWithSeparator((float)value.Xp));
		}
		HeroData hero = city.Hero;
		HeroSkin heroSkin;
		// If the skin id has no dictionary entry, the model sprite keeps its previous value.
		if (Core.Game.Dictionary.HeroSkins.TryGetValue(hero.SkinId, out heroSkin))
		{
			SetImage(_privateHeroModelProperty, heroSkin.Model);
		}
		FreePoints = city.Hero.FreePoints;
		// Each slot follows one pattern. A worn item hides the empty-slot background, loads the
		// item icon from the armor dictionary and picks a class background by appending the
		// numeric ClassType to the resource path: ClassType 3 gives
		// "materialClassBackground/material_background3". An empty slot only turns the background
		// flag on, leaving the icon and class textures as they were. The armor dictionary is
		// indexed directly, so a worn Id missing from it throws KeyNotFoundException.
		ArmorData wearedArmor = GetWearedArmor(2);
		if (wearedArmor != null)
		{
			WearedArmorBackVisible = false;
			SetImage(_privateWearedArmorImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedArmorClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedArmorBackVisible = true;
		}
		// Slot 3 is the boots slot. Its class background goes through
		// _privateWearedBottsClassTypeProperty.
		wearedArmor = GetWearedArmor(3);
		if (wearedArmor != null)
		{
			WearedBootsBackVisible = false;
			SetImage(_privateWearedBootsImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedBottsClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedBootsBackVisible = true;
		}
		// Slot 1 is the head slot, which ShowInventory maps to Helmet.
		wearedArmor = GetWearedArmor(1);
		if (wearedArmor != null)
		{
			WearedHeadBackVisible = false;
			SetImage(_privateWearedHeadImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedHeadClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedHeadBackVisible = true;
		}
		// Slot 4 is the weapon slot, which ShowInventory maps to Weapon.
		wearedArmor = GetWearedArmor(4);
		if (wearedArmor != null)
		{
			WearedWeaponBackVisible = false;
			SetImage(_privateWearedWeaponImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedWeaponClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedWeaponBackVisible = true;
		}
		// Slots 5 and 6 are the left and right accessory slots, and ShowInventory maps both to
		// Trinket.
		wearedArmor = GetWearedArmor(5);
		if (wearedArmor != null)
		{
			WearedAccessoriesLeftBackVisible = false;
			SetImage(_privateWearedAccessoriesLeftImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedAccessoriesLeftClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedAccessoriesLeftBackVisible = true;
		}
		wearedArmor = GetWearedArmor(6);
		if (wearedArmor != null)
		{
			WearedAccessoriesRightBackVisible = false;
			SetImage(_privateWearedAccessoriesRightImageProperty, Core.Game.Dictionary.Armors[wearedArmor.Id].IconURL);
			SetImageFromResource(_privateWearedAccessoriesRightClassTypeProperty, "materialClassBackground/material_background" + (int)wearedArmor.ClassType, false, false);
		}
		else
		{
			WearedAccessoriesRightBackVisible = true;
		}
		Item iconItem;
		// The change-name and change-skin button icons come from dictionary items 11 and 13. A
		// missing item leaves its icon unchanged.
		if (Core.Game.Dictionary.Items.TryGetValue(11, out iconItem))
		{
			SetImage(_privateChangeNameIconProperty, iconItem.IconURL);
		}
		if (Core.Game.Dictionary.Items.TryGetValue(13, out iconItem))
		{
			SetImage(_privateChangeSkinIconProperty, iconItem.IconURL);
		}
	}

	/// <summary>
	/// Linear scan of the hero's worn armor for the first entry whose SlotId matches. Returns null
	/// when the slot is empty.
	/// </summary>
	private ArmorData GetWearedArmor(int SlotId)
	{
		List<ArmorData> list = Data.City.Hero.Armors.List;
		for (int i = 0; i < list.Count; i++)
		{
			ArmorData armorData = list[i];
			if (armorData.SlotId != SlotId)
			{
				continue;
			}
			return armorData;
		}
		return null;
	}
}
