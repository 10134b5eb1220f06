/// <summary>
/// Shows one owned armor in the storehouse list. The constructor sets the class background from the
/// armor data's class number. CreateControls fills the icon, name, colored quality name,
/// description and protection type text from the dictionary entry and the localized tables.
/// PressStart and PressEnd toggle the click effect, and Click opens the armor's detail panel.
/// _armor supplies the fixed armor details, while _armorData supplies the owned copy's class.
/// </summary>
public class StorehouseArmorItem : DynamicControl
{
    /// <summary>
    /// The owned copy; its ClassType picks the background and the quality label.
    /// </summary>
    private readonly Data.ArmorData _armorData;
    /// <summary>
    /// Dictionary entry for the armor; its Id indexes the name and description tables and its
    /// IconURL gives the image.
    /// </summary>
    private readonly DictionaryInfo.Armor _armor;
    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();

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
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    /// <summary>
    /// Get/set more detailed information about product
    /// </summary>
    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

    /// <summary>
    /// Get/set more detailed information about product
    /// </summary>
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
    private readonly EZData.Property<string> _privateItemQualityNameProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemQualityNameProperty
    {
        get
        {
            return _privateItemQualityNameProperty;
        }
    }

    public string ItemQualityName
    {
        get
        {
            return ItemQualityNameProperty.GetValue();
        }
        set
        {
            ItemQualityNameProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateArrowVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ArrowVisibleProperty
    {
        get
        {
            return _privateArrowVisibleProperty;
        }
    }

    public bool ArrowVisible
    {
        get
        {
            return ArrowVisibleProperty.GetValue();
        }
        set
        {
            ArrowVisibleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();

    /// <summary>
    /// Get/set image that displayed on this product in button
    /// </summary>
    public EZData.Property<UnityEngine.Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    /// <summary>
    /// Get/set image that displayed on this product in button
    /// </summary>
    public UnityEngine.Texture2D Image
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
    private readonly EZData.Property<UnityEngine.Texture2D> _privateItemClassProperty = new EZData.Property<UnityEngine.Texture2D>();

    /// <summary>
    /// Get/set material class image
    /// </summary>
    public EZData.Property<UnityEngine.Texture2D> ItemClassProperty
    {
        get
        {
            return _privateItemClassProperty;
        }
    }

    /// <summary>
    /// Get/set material class image
    /// </summary>
    public UnityEngine.Texture2D ItemClass
    {
        get
        {
            return ItemClassProperty.GetValue();
        }
        set
        {
            ItemClassProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateArmorTypeTextProperty = new EZData.Property<string>();

    public EZData.Property<string> ArmorTypeTextProperty
    {
        get
        {
            return _privateArmorTypeTextProperty;
        }
    }

    public string ArmorTypeText
    {
        get
        {
            return ArmorTypeTextProperty.GetValue();
        }
        set
        {
            ArmorTypeTextProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    /// <summary>
    /// Get/set click effect visible state
    /// </summary>
    public EZData.Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    /// <summary>
    /// Get/set click effect visible state
    /// </summary>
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

    public StorehouseArmorItem(DictionaryInfo.Armor armor, Data.ArmorData armorData)
        : base("BuildingsPanel/Blacksmith/Storage/StorageArmorItem")
    {
        _armor = armor;
        _armorData = armorData;
        // The resource path ends in the class enum's integer value: a class whose value is 3 loads
        // material_background3.
        SetImageFromResource(ItemClassProperty, string.Format("materialClassBackground/material_background{0}", (int)_armorData.ClassType));
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Image and texts are set while the control builds its children, not in the constructor.
        SetImage(ImageProperty, _armor.IconURL);
        Title = (string)Language.Armors.Armors_Name[_armor.Id];
        // The quality name is the localized class name, indexed by the class's integer value and
        // wrapped in a color tag chosen per class. A class outside these six leaves
        // ItemQualityName unset.
        switch (_armorData.ClassType)
        {
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Legendary:
                ItemQualityName = "[efba00]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[efba00]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Epic:
                ItemQualityName = "[84268f]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[84268f]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Magic:
                ItemQualityName = "[1860aa]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[1860aa]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Unusual:
                ItemQualityName = "[46870d]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[46870d]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Usual:
                ItemQualityName = "[ffffff]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[ffffff]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Simple:
                ItemQualityName = "[7d7d7d]" + (string)Language.Forge_Dialog.Material_Types[(int)_armorData.ClassType] + "[7d7d7d]";
                break;
        }
        // The arrow is always shown for armor items; material items hide it.
        ArrowVisible = true;
        // Description comes from the table indexed by the same armor Id as the title.
        Description = (string)Language.Armors.Armors_Description[_armor.Id];
        ArmorTypeText = ProtectionTypeName(_armor.ProtectionType);
    }

    /// <summary>
    /// Shows the click effect on press; it stays on until PressEnd clears it.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Maps the five protection types to localized labels. Any other value gives an empty string,
    /// which leaves the type text blank.
    /// </summary>
    private string ProtectionTypeName(Braredex.Vikings.Server.API.Dictionary.ProtectionType pType)
    {
        switch (pType)
        {
            case Braredex.Vikings.Server.API.Dictionary.ProtectionType.arm:
                return Language.ArmorsMoreDetailed_Dialog.Armor;
            case Braredex.Vikings.Server.API.Dictionary.ProtectionType.foot:
                return Language.ArmorsMoreDetailed_Dialog.Boots;
            case Braredex.Vikings.Server.API.Dictionary.ProtectionType.head:
                return Language.ArmorsMoreDetailed_Dialog.Helmet;
            case Braredex.Vikings.Server.API.Dictionary.ProtectionType.weapon:
                return Language.ArmorsMoreDetailed_Dialog.Weapon;
            case Braredex.Vikings.Server.API.Dictionary.ProtectionType.amulet:
                return Language.ArmorsMoreDetailed_Dialog.Amulet;
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Passes both the owned data and the dictionary entry, so the panel gets the class as well as
    /// the fixed details.
    /// </summary>
    public void Click()
    {
        PanelManager.OpenStorehouseArmorPanel(_armorData, _armor);
    }
}
