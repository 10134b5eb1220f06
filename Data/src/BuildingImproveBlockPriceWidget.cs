/*
 * Shows one resource cost cell: the resource icon and the amount, which turns red when the city
 * holds less of that resource than required. It subscribes to CityManager.ResourcesChanged in
 * CreateControls so the coloring stays current, and Clean unsubscribes. A click opens resource
 * purchase only while the resource is short.
 */
using UnityEngine;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingImproveBlockPriceWidget:DynamicControl
{
	public EmptyHandler OpenResourceHandler;
	private readonly ResourceType _type;
	
	private int _value;
	private Point _originalSize;
	
	/// <summary>
	/// Set by UpdateValue and read by OnClick, so clicks do nothing unless the city lacks this
	/// resource.
	/// </summary>
	private bool _isResourceRequired;
	
	private readonly EZData.Property<string> _privatePriceResourceIconProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateValueProperty = new EZData.Property<string>();
	
	public BuildingImproveBlockPriceWidget(ResourceType type, int value, string prefabPath = "Blocks/ImprovePriceInfoValue") : base(prefabPath)
    {
		_type = type;
        _value = value;

        // Picks the icon name by resource type; any other type leaves the icon unset.
        switch (_type)
        {
            case ResourceType.Food:
                PriceResourceIcon = "resource_food";
                break;
            case ResourceType.Wood:
                PriceResourceIcon = "resource_wood";
                break;
            case ResourceType.Metal:
                PriceResourceIcon = "resource_iron";
                break;
            case ResourceType.Stone:
                PriceResourceIcon = "resource_stone";
                break;
            case ResourceType.Silver:
                PriceResourceIcon = "serebro";
                break;
        }
	}
	
	public EZData.Property<string> PriceResourceIconProperty
    {
        get
        {
            return _privatePriceResourceIconProperty;
        }
    }
	
	
	public string PriceResourceIcon
    {
        get
        {
            return PriceResourceIconProperty.GetValue();
        }
        set
        {
            PriceResourceIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ValueProperty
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
	
	/// <summary>
	/// Same one-time measurement and caching as the item price widget.
	/// </summary>
	public override Point PreferableSize
    {
        get
        {
            if (_originalSize != null)
            {
                return _originalSize;
            }

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
            _originalSize = new Point(Mathf.RoundToInt(bounds.size.x), Mathf.RoundToInt(bounds.size.y), 0);      
            return _originalSize;
        }
    }
	
	public void OnClick()
    {
        if (!_isResourceRequired)
        {
            return;
        }
        if (OpenResourceHandler != null)
        {
            OpenResourceHandler();
        }
    }
	
	 /// <summary>
	 /// Overwrites the shown text, but the next UpdateValue replaces it with the computed amount.
	 /// </summary>
	 public void SetValue(string newValue)
    {
        Value = newValue;
    }
	
	public override void Clean()
    {
        base.Clean();
        Core.Game.CityManager.ResourcesChanged -= ResourcesChangedHandler;
    }

    /// <summary>
    /// Subscribes after base.CreateControls, then computes the value once so the first display is
    /// correct.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Game.CityManager.ResourcesChanged += ResourcesChangedHandler;
        UpdateValue();
    }

    private void ResourcesChangedHandler()
    {
        UpdateValue();
    }

    /// <summary>
    /// Negative amounts are clamped to 0. For example, 500 required with 300 in the city shows red
    /// and makes clicks open purchase; with 500 in the city it shows normal.
    /// </summary>
    private void UpdateValue()
    {
        if (_value < 0)
            _value = 0;
        Value = string.Format(_value > DataHelper.GetResourceCount(_type, Data.CityId) ? "[FF0000]{0}[-]" : "[FFE49C]{0}[-]", Helper.ConvertIntNumberToString(_value));
        _isResourceRequired = _value > DataHelper.GetResourceCount(_type, Data.CityId);
    }
}
