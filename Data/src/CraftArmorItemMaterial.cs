/*
 * Shows one slot row in an armor's material list. Bindable properties carry the name, enabled
 * state, icon and class textures to the row's layout. The constructor stores the data and defers
 * loading the icon to CreateControls. UpdateMaterial lets the owner repurpose an existing row and
 * reloads the icon at once. CraftArmorItem reads the public Type and ClassType fields when
 * counting used classes.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using EZData;

public class CraftArmorItemMaterial : DynamicControl
{
    private SimpleJson.JSONNode jSONNode;

    private MaterialClassType quality;
    /// <summary>
    /// Kept because the icon can only be applied once the layout exists in CreateControls.
    /// </summary>
    private string _iconPath;

    /// <summary>
    /// Compared with a material's type in CraftArmorItem.GetMaxQualityMaterial when counting used
    /// slots.
    /// </summary>
    public MaterialType Type;
    /// <summary>
    /// Undefined for a slot the user could not fill; otherwise the class assigned to this slot.
    /// </summary>
    public MaterialClassType ClassType;

    #region Properties

    /// <summary>
    /// Each property pair below exposes a Property object for layout binding plus a plain accessor
    /// forwarding to its GetValue and SetValue.
    /// </summary>
    private readonly Property<int> _privateMaterialQualityProperty = new Property<int>();
    public Property<int> MaterialQualityProperty
    {
        get
        {
            return _privateMaterialQualityProperty;
        }
    }
    public int MaterialQuality
    {
        get
        {
            return MaterialQualityProperty.GetValue();
        }
        set
        {
            MaterialQualityProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateEnabledProperty = new Property<bool>();
    public Property<bool> EnabledProperty
    {
        get
        {
            return _privateEnabledProperty;
        }
    }
    public bool Enabled
    {
        get
        {
            return EnabledProperty.GetValue();
        }
        set
        {
            EnabledProperty.SetValue(value);
        }
    }

    private readonly Property<string> _privateMaterialNameProperty = new Property<string>();
    public Property<string> MaterialNameProperty
    {
        get
        {
            return _privateMaterialNameProperty;
        }
    }
    public string MaterialName
    {
        get
        {
            return MaterialNameProperty.GetValue();
        }
        set
        {
            MaterialNameProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();
    public Property<Texture2D> IconProperty
    {
        get
        {
            return _privateIconProperty;
        }
    }
    public Texture2D Icon
    {
        get
        {
            return IconProperty.GetValue();
        }
        set
        {
            IconProperty.SetValue(value);
        }
    }

    private readonly Property<Texture2D> _privateMaterialClassProperty = new Property<Texture2D>();
    public Property<Texture2D> MaterialClassProperty
    {
        get
        {
            return _privateMaterialClassProperty;
        }
    }
    public Texture2D MaterialClass
    {
        get
        {
            return MaterialClassProperty.GetValue();
        }
        set
        {
            MaterialClassProperty.SetValue(value);
        }
    }

    #endregion

    public override Point PreferableSize
    {
        get
        {
            // Fixed row height of 40, matching the 40 per slot that CraftArmorItem adds to its
            // height.
            return new Point(0, 40);
        }
    }

    public CraftArmorItemMaterial(string materialName, bool enabled, string icon, MaterialType type, MaterialClassType classType) : base("BuildingsPanel/Blacksmith/Craft/CraftItemMaterial")
    {
        Type = type;
        ClassType = classType;
        MaterialName = materialName;
        Enabled = enabled;
        _iconPath = icon;
    }

    public void UpdateMaterial(string materialName, bool enabled, string icon, MaterialType type, MaterialClassType classType)
    {
        MaterialName = materialName;
        Type = type;
        ClassType = classType;
        Enabled = enabled;
        _iconPath = icon;
        // Unlike the constructor, this loads the icon immediately, since the row's controls may
        // already exist.
        SetImage(IconProperty, _iconPath);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Runs after base.CreateControls so the bound image target exists.
        SetImage(IconProperty, _iconPath);
    }
}
