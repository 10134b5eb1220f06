/*
 * Shows the detail view of one armor in the craft list: title, required level, silver price, the
 * slot rows built by CraftArmorItem, and a CraftPercentageBlock fed with the per-class slot
 * counts. All data arrives through the constructor, with the dictionaries passed as the owner's
 * own objects. CreateControls sets the bound texts and then adds children in a fixed vertical
 * order: spacer, slot rows, spacer, percentage block, spacer. Clicking plays a sound and opens the
 * craft panel for this armor.
 */
using EZData;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class InformationBlock : DynamicControl
{
    private readonly DictionaryInfo.Armor _armor;
    /// <summary>
    /// Slot count copied from the owner at construction; used only for this block's height.
    /// </summary>
    private readonly int _materialsCount;

    private CraftPercentageBlock _percentageBlock;

    /// <summary>
    /// Same dictionary objects that CraftArmorItem fills, not copies.
    /// </summary>
    private readonly Dictionary<MaterialClassType, int> _enabledMaterials;
    private readonly Dictionary<int, CraftArmorItemMaterial> _craftArmorItem;
    private readonly bool _allMaterialsEnabled;

    #region Properties

    /// <summary>
    /// Each property pair below exposes a Property object for layout binding plus a plain accessor
    /// forwarding to its GetValue and SetValue.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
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

    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    public Property<string> TimeLeftProperty
    {
        get
        {
            return _privateTimeLeftProperty;
        }
    }
    public string TimeLeft
    {
        get
        {
            return TimeLeftProperty.GetValue();
        }
        set
        {
            TimeLeftProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateLevelTextProperty = new Property<string>();
    public Property<string> LevelTextProperty
    {
        get
        {
            return _privateLevelTextProperty;
        }
    }
    public string LevelText
    {
        get
        {
            return LevelTextProperty.GetValue();
        }
        set
        {
            LevelTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSelectButtonTextProperty = new Property<string>();
    public Property<string> SelectButtonTextProperty
    {
        get
        {
            return _privateSelectButtonTextProperty;
        }
    }
    public string SelectButtonText
    {
        get
        {
            return SelectButtonTextProperty.GetValue();
        }
        set
        {
            SelectButtonTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSilverTextProperty = new Property<string>();
    public Property<string> SilverTextProperty
    {
        get
        {
            return _privateSilverTextProperty;
        }
    }
    public string SilverText
    {
        get
        {
            return SilverTextProperty.GetValue();
        }
        set
        {
            SilverTextProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateSilverCountProperty = new Property<string>();
    public Property<string> SilverCountProperty
    {
        get
        {
            return _privateSilverCountProperty;
        }
    }
    public string SilverCount
    {
        get
        {
            return SilverCountProperty.GetValue();
        }
        set
        {
            SilverCountProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateLevelEnabledProperty = new Property<bool>();
    public Property<bool> LevelEnabledProperty
    {
        get
        {
            return _privateLevelEnabledProperty;
        }
    }
    public bool LevelEnabled
    {
        get
        {
            return LevelEnabledProperty.GetValue();
        }
        set
        {
            LevelEnabledProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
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

    #endregion

    public override Point PreferableSize
    {
        get
        {
            // Same formula as CraftArmorItem.PreferableSize without its extra 10, e.g. 2 price
            // entries and 4 slots give 311 + 80 + 160 = 551.
            return new Point(738, 311 + _armor.MaterialSimplePrices.Count * 40 + _materialsCount * 40);
        }
    }

    public InformationBlock(DictionaryInfo.Armor armor, bool allMaterialsEnabled, Dictionary<MaterialClassType, int> enabledMaterials, Dictionary<int, CraftArmorItemMaterial> craftArmorItem, int materialsCount)
        : base("BuildingsPanel/Blacksmith/Craft/ArmorItemInformationBlock")
    {
        _armor = armor;
        _allMaterialsEnabled = allMaterialsEnabled;
        _enabledMaterials = enabledMaterials;
        _craftArmorItem = craftArmorItem;
        _materialsCount = materialsCount;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Title = Language.Armors.Armors_Name[_armor.Id];
        LevelText = string.Format(Language.Attack_Dialog.Level, _armor.MinHeroLevel);
        SelectButtonText = Language.Common.Craft;
        SilverText = Language.Common.Silver + ":";

        // True when the hero meets the minimum level; e.g. minimum 5 with hero level 4 gives
        // false.
        LevelEnabled = _armor.MinHeroLevel <= Core.Game.User.CurrentCity.Hero.Level;

        SetImage(ImageProperty, _armor.IconURL);

        // Leaves 140 of height above the slot rows for the header content.
        AddChild(new VBorderSpacingControl(140));

        // Must run after the header spacer so the slot rows are placed below it.
        UpdateItem();

        AddChild(new VBorderSpacingControl(7));

        _percentageBlock = new CraftPercentageBlock(_armor, _enabledMaterials, _allMaterialsEnabled);
        AddChild(_percentageBlock);
        // Started only after the block has been added as a child.
        _percentageBlock.StartUpdate();

        AddChild(new VBorderSpacingControl(10));
    }

    private void UpdateItem()
    {
        // An armor with no ResourcePrice shows "0" without any sufficiency check.
        SilverCount = _armor.ResourcePrice != null ? GetPriceValue(ResourceType.Silver, _armor.ResourcePrice.Value) : "0";

        // Adds the slot controls from CraftArmorItem's dictionary as children, in the dictionary's
        // enumeration order.
        foreach (var material in _craftArmorItem)
            AddChild(material.Value);
    }

    /// <summary>
    /// Defaults to the current city and clamps negative counts to 0. It formats the number and,
    /// when the city holds less than count, wraps the result in a color markup tag. E.g. -3 is
    /// shown as the formatted 0 and checked against 0.
    /// </summary>
    protected string GetPriceValue(ResourceType type, int count, CityData city = null)
    {
        if (city == null)
            city = Core.Game.User.CurrentCity;

        if (count < 0)
            count = 0;

        var result = Helper.ConvertIntNumberToString(count);
        if (!IsResourcesEnough(type, count, city.Id))
            result = string.Format("[FF0000]{0}[-]", result);

        return result;
    }

    private bool IsResourcesEnough(ResourceType type, int count, int cityId)
    {
        // Enough when the held amount is at least count; equal amounts pass.
        return DataHelper.GetResourceCount(type, cityId) >= count;
    }

    public void Click()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.OpenCraftArmorPanel(_armor, false);
    }
}
