/*
 * Shows one material stack in the storehouse list. The constructor sets the class background from
 * the class number and clears the image. CreateControls fills the icon, the localized name and
 * description indexed by the material's Type, a colored quality name for the class, and the count
 * with its title. Unlike the armor item, it hides the arrow and defines no press or click methods.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;
public class StorehouseMaterialItem : DynamicControl
{
    /// <summary>
    /// Dictionary entry; its Icon is the image and its Type indexes the name and description
    /// tables.
    /// </summary>
    private readonly DictionaryInfo.Material _material;
    /// <summary>
    /// Quantity shown as text; it is shown exactly as given, with no range check.
    /// </summary>
    private readonly int _count;
    /// <summary>
    /// The class comes from the caller and picks the background and the quality label.
    /// </summary>
    private readonly MaterialClassType _classType;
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
    private readonly EZData.Property<int> _privateItemQualityProperty = new EZData.Property<int>();

    public EZData.Property<int> ItemQualityProperty
    {
        get
        {
            return _privateItemQualityProperty;
        }
    }

    public int ItemQuality
    {
        get
        {
            return ItemQualityProperty.GetValue();
        }
        set
        {
            ItemQualityProperty.SetValue(value);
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
    private readonly EZData.Property<string> _privateItemCountTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemCountTitleProperty
    {
        get
        {
            return _privateItemCountTitleProperty;
        }
    }

    public string ItemCountTitle
    {
        get
        {
            return ItemCountTitleProperty.GetValue();
        }
        set
        {
            ItemCountTitleProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateItemCountProperty = new EZData.Property<string>();

    public EZData.Property<string> ItemCountProperty
    {
        get
        {
            return _privateItemCountProperty;
        }
    }

    public string ItemCount
    {
        get
        {
            return ItemCountProperty.GetValue();
        }
        set
        {
            ItemCountProperty.SetValue(value);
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

    public StorehouseMaterialItem(DictionaryInfo.Material material, Data.MaterialData materialData, int count, MaterialClassType classType)
        : base("BuildingsPanel/Blacksmith/Storage/StorageMaterialItem")
    {
        _material = material;
        _count = count;
        _classType = classType;
        // The path ends in the class's integer value: a class whose value is 2 loads
        // material_background2.
        SetImageFromResource(ItemClassProperty, string.Format("materialClassBackground/material_background{0}", (int)classType));
        // Starts with no image until CreateControls sets the icon.
        SetImage(ImageProperty, null);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // The icon comes from the dictionary entry's Icon field.
        SetImage(ImageProperty, _material.Icon);
        // The name is indexed by the material Type's integer value.
        Title = (string)Language.Materials.Name[(int)_material.Type];
        // Wraps the localized class name, indexed by the class's integer value, in a color tag
        // chosen per class. Other class values leave ItemQualityName unset.
        switch (_classType)
        {
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Legendary:
                ItemQualityName = "[efba00]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[efba00]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Epic:
                ItemQualityName = "[84268f]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[84268f]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Magic:
                ItemQualityName = "[1860aa]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[1860aa]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Unusual:
                ItemQualityName = "[46870d]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[46870d]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Usual:
                ItemQualityName = "[ffffff]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[ffffff]";
                break;
            case Braredex.Vikings.Server.API.Dictionary.MaterialClassType.Simple:
                ItemQualityName = "[7d7d7d]" + (string)Language.Forge_Dialog.Material_Types[(int)_classType] + "[7d7d7d]";
                break;
        }
        // The count is formatted with int.ToString, so 1500 shows as "1500" with no digit
        // grouping.
        ItemCount = _count.ToString();
        ItemCountTitle = Language.Forge_Dialog.PlayerHas;
        // Material rows never show the arrow.
        ArrowVisible = false;
        // The description is indexed by the same Type value as the title.
        Description = (string)Language.Materials.Description[(int)_material.Type];
    }
}
