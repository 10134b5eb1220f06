/*
 * Shows one item cost cell: the item icon, the required count prefixed with "x", and the item
 * name. The count turns red when the user holds fewer than required. Values are held in EZData
 * properties exposed for binding.
 */
using UnityEngine;
using EZData;


using System.Collections.Generic;

public class BuildingImproveBlockPriceItemWidget:DynamicControl
{
	public EmptyHandler OpenResourceHandler;
	
	/// <summary>
	/// Measured once in PreferableSize and then reused.
	/// </summary>
	private Point _originalSize;
	
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateValueTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCaptionTextProperty = new EZData.Property<string>();
	
	public BuildingImproveBlockPriceItemWidget(string prefabPath = "Blocks/ImprovePriceItemInfoValueText") : base(prefabPath)
    {
    }

    public EZData.Property<Texture2D> ImageProperty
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

    public EZData.Property<string> ValueTextProperty
    {
        get
        {
            return _privateValueTextProperty;
        }
    }
	
	
	public string ValueText
    {
        get
        {
            return ValueTextProperty.GetValue();
        }
        set
        {
            ValueTextProperty.SetValue(value);
        }
    }
	
	public EZData.Property<string> CaptionTextProperty
    {
        get
        {
            return _privateCaptionTextProperty;
        }
    }
	
	
	public string CaptionText
    {
        get
        {
            return CaptionTextProperty.GetValue();
        }
        set
        {
            CaptionTextProperty.SetValue(value);
        }
    }
	
	/// <summary>
	/// Measures the instance's widget bounds on first use, rounds them to whole units, and caches
	/// the result. Later calls return the cached size even if the content changes.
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
    }
	
	/// <summary>
	/// For example, a value of 5 with 3 held gives a red "x5". An item the user does not own counts
	/// as 0, so any positive value shows red.
	/// </summary>
	public void SetValues(int itemId,int value)
	{
		 SetImage(ImageProperty, Core.Game.Dictionary.Items[itemId].IconURL);

        int itemCount = 0;
        if (DataHelper.GetUserItem(itemId) != null)
        {
            itemCount = DataHelper.GetUserItem(itemId).Count;
        }
		ValueText = string.Format(value > itemCount ? "[FF0000]{0}[-]" : "[FFE49C]{0}[-]", "x" + Helper.ConvertIntNumberToString(value));
		CaptionText =  string.Format("[FFE49C]{0}[-]", Language.Items.Name[itemId]);
	}
}
