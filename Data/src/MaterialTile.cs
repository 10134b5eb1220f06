/*
 * Shows one tile in the material grid: the material's icon, a class background, the count, and a
 * class-tagged name. Images are set in the constructor. Texts are set in CreateControls, which
 * also points the prefab's forwarded UI events at the parent's game object. MaterialClick plays a
 * sound and reports type, class and count through OnClickEvent.
 */
using Braredex.Vikings.Server.API.Dictionary;
using EZData;
using UnityEngine;

public class MaterialTile : DynamicControl
{
    public delegate void OnClick(MaterialType type, MaterialClassType classType, int count);

    /// <summary>
    /// Plain delegate field invoked directly by MaterialClick, so it must be assigned before the
    /// tile can be clicked.
    /// </summary>
    public OnClick OnClickEvent;

    private readonly string _name;
    private readonly MaterialType _type;
    private readonly MaterialClassType _classType;
    /// <summary>
    /// Count held of this type and class; shown as text and passed back on click.
    /// </summary>
    private readonly int _count;

    #region Properties

    private readonly Property<string> _privateCountProperty = new Property<string>();
    public Property<string> CountProperty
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

    private readonly Property<string> _privateNameProperty = new Property<string>();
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

    private readonly Property<int> _privateQualityProperty = new Property<int>();
    public Property<int> QualityProperty
    {
        get
        {
            return _privateQualityProperty;
        }
    }
    public int Quality
    {
        get
        {
            return QualityProperty.GetValue();
        }
        set
        {
            QualityProperty.SetValue(value);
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
            // Fixed tile size of 152 by 206.
            return new Point(152, 206);
        }
    }

    public MaterialTile(MaterialClassType classType, MaterialType type, string name, int count) : base("BuildingsPanel/Blacksmith/Combination/Tile")
    {
        _type = type;
        _classType = classType;
        _name = name;
        _count = count;

        // The background resource name is built from the class's integer value; a tile with
        // Undefined class gets no background.
        if (classType != MaterialClassType.Undefined)
            SetImageFromResource(MaterialClassProperty, "materialClassBackground/material_background" + (int)classType);

        // Icon is set only when the dictionary knows the type; otherwise ImageProperty stays
        // unset.
        if (Core.Game.Dictionary.Materials.ContainsKey(type))
            SetImage(ImageProperty, Core.Game.Dictionary.Materials[type].Icon);
    }

    public void MaterialClick()
    {
        SoundManager.Instance.PlaySoundByName("tap_material");
        OnClickEvent(_type, _classType, _count);
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Both the UIForwardEvents component and a parent are dereferenced here, so the prefab
        // needs the component and the tile must already have a parent.
        var forwardEvents = (UIForwardEvents)Instance.GetComponent(typeof(UIForwardEvents));
        forwardEvents.target = Parent.Instance.gameObject;

        Count = _count.ToString();

        // Each known class wraps the name in its own markup tag; Undefined or any other value
        // leaves Name unset.
        switch (_classType)
        {
            case MaterialClassType.Legendary:
                Name = "[efba00]" + _name + "[efba00]";
                break;
            case MaterialClassType.Epic:
                Name = "[84268f]" + _name + "[84268f]";
                break;
            case MaterialClassType.Magic:
                Name = "[1860aa]" + _name + "[1860aa]";
                break;
            case MaterialClassType.Unusual:
                Name = "[46870d]" + _name + "[46870d]";
                break;
            case MaterialClassType.Usual:
                Name = "[ffffff]" + _name + "[ffffff]";
                break;
            case MaterialClassType.Simple:
                Name = "[7d7d7d]" + _name + "[7d7d7d]";
                break;
        }
    }
}
