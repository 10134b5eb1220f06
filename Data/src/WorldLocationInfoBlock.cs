/*
 * Fills a small panel about the selected location each time UpdateControls runs. It shows a level
 * caption and number and a formatted resource amount, and for resource locations a type-specific
 * label and a market icon. Every value lives in an EZData.Property field that the view binds to,
 * with public wrappers that read or write it. Nothing is cleared between updates. For a
 * non-resource location, ResourceType and ResourcesText keep the values from the last resource
 * location shown.
 */
using System;
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// Shows level, resource amount, resource type and its icon for the selected location.
/// </summary>
public class WorldLocationInfoBlock : DialogControl
{
    /// <summary>
    /// Holds the texture loaded by SetImageFromResource from a "market/..." path chosen in the
    /// switch below.
    /// </summary>
    private readonly EZData.Property<Texture2D> _privateResourceIconProperty = new EZData.Property<Texture2D>();

    /// <summary>
    /// Holds the caption shown beside the level number. It is reset from the language table on
    /// every update.
    /// </summary>
    private readonly EZData.Property<String> _privateLevelTextProperty = new EZData.Property<String>();

    /// <summary>
    /// Holds the level as the raw int taken from the location data, with no formatting applied
    /// here.
    /// </summary>
    private readonly EZData.Property<int> _privateLevelProperty = new EZData.Property<int>();

    private readonly EZData.Property<String> _privateResourcesTextProperty = new EZData.Property<String>();

    /// <summary>
    /// Holds the amount already converted to text by Helper.ConvertIntNumberToString, not the raw
    /// number.
    /// </summary>
    private readonly EZData.Property<String> _privateResourcesProperty = new EZData.Property<String>();

    /// <summary>
    /// Holds the location type as an int. It is written only when the location is a resource
    /// location.
    /// </summary>
    private readonly EZData.Property<int> _privateResourceTypeProperty = new EZData.Property<int>();

    /// <summary>
    /// Passes the prefab path for this panel to DialogControl.
    /// </summary>
    public WorldLocationInfoBlock():base("World/LocationInfoBlock")
    {

    }

    public EZData.Property<Texture2D> ResourceIconProperty
    {
        get
        {
            return _privateResourceIconProperty;
        }
    }

    public Texture2D ResourceIcon
    {
        get
        {
            return ResourceIconProperty.GetValue();
        }

        set
        {
            ResourceIconProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelTextProperty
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

    public EZData.Property<int> LevelProperty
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

    public EZData.Property<string> ResourcesTextProperty
    {
        get
        {
            return _privateResourcesTextProperty;
        }
    }

    public string ResourcesText
    {
        get
        {
            return ResourcesTextProperty.GetValue();
        }

        set
        {
            ResourcesTextProperty.SetValue(value);
        }
    }

    public EZData.Property<string> ResourcesProperty
    {
        get
        {
            return _privateResourcesProperty;
        }
    }

    public string Resources
    {
        get
        {
            return ResourcesProperty.GetValue();
        }

        set
        {
            ResourcesProperty.SetValue(value);
        }
    }

    public EZData.Property<int> ResourceTypeProperty
    {
        get
        {
            return _privateResourceTypeProperty;
        }
    }

    public int ResourceType
    {
        get
        {
            return ResourceTypeProperty.GetValue();
        }

        set
        {
            ResourceTypeProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Requested layout size of 530 by 74.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(530, 74, 0);
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // The caption is set on every pass, even though it does not depend on the location.
        LevelText = Language.Locations_Dialog.LocationLevel;

        var location = Data.WorldLocation;

        // Level is copied straight from location data.
        Level = location.Data.Level;
        // The amount is set for every location type. Label and icon are set only for resource
        // locations.
        Resources = Helper.ConvertIntNumberToString(location.Data.ResourceQuantity);

        if (DataHelper.IsResourceLocation(location))
        {
            // The location type is stored as an int so the view can bind it, and the switch
            // compares against enum casts.
            ResourceType = (int)location.Data.Type;
            // The switch has no default. A resource location whose type is none of these six keeps
            // the label and icon from an earlier update.
            switch (ResourceType)
            {
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_FOOD:
                    ResourcesText = Language.Locations_Dialog.FoodAmount;
                    // Each resource type maps to its own icon path under "market/", loaded through
                    // SetImageFromResource into ResourceIconProperty.
                    SetImageFromResource(ResourceIconProperty, "market/market_food");
                    break;
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_METAL:
                    ResourcesText = Language.Locations_Dialog.MetalAmount;
                    SetImageFromResource(ResourceIconProperty, "market/market_metal");
                    break;
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_STONE:
                    ResourcesText = Language.Locations_Dialog.StoneAmount;
                    SetImageFromResource(ResourceIconProperty, "market/market_stone");
                    break;
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_WOOD:
                    ResourcesText = Language.Locations_Dialog.WoodAmount;
                    SetImageFromResource(ResourceIconProperty, "market/market_wood");
                    break;
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_SILVER:
                    ResourcesText = Language.Locations_Dialog.SilverAmount;
                    SetImageFromResource(ResourceIconProperty, "market/market_silver");
                    break;
                // Gold sets no icon, so the icon from a previous location stays in the property.
                case (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_EMPTY_GOLD:
                    ResourcesText = Language.Locations_Dialog.GoldAmount;
                    break;
            }
        }     
    }
}
