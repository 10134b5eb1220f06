/*
 * Holds four bindable values for a location description: description text, coordinates, level text
 * and an image. Each lives in an EZData.Property field that the view binds through the matching
 * *Property accessor, while the plain property of the same name reads or writes that field's
 * value. At creation the base fills the coordinates and the icon, and a subclass then sets the
 * remaining text after calling base.CreateControls.
 */
using Data;
using EZData;
using UnityEngine;

/// <summary>
/// Base for description blocks. The subclass supplies the prefab and fills Description and Level.
/// </summary>
public class WorldLocationDescriptionBlock : DialogControl
{
    /// <summary>
    /// The field is readonly, so the view stays bound to one Property instance for the block's
    /// lifetime and only its value changes.
    /// </summary>
    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateCoordinatesProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateLevelProperty = new EZData.Property<string>();

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();


    /// <summary>
    /// The protected constructor means only subclasses create this block, each passing its own
    /// prefab name to DialogControl.
    /// </summary>
    protected WorldLocationDescriptionBlock(string prefabName):base(prefabName)
    {

    }

    /// <summary>
    /// Exposes the Property object itself for binding. Description below only reads or writes its
    /// value.
    /// </summary>
    public EZData.Property<string> DescriptionProperty
    {
        get
        {
            return _privateDescriptionProperty;
        }
    }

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

    public EZData.Property<string> CoordinatesProperty
    {
        get
        {
            return _privateCoordinatesProperty;
        }
    }

    public string Coordinates
    {
        get
        {
            return CoordinatesProperty.GetValue();
        }

        set
        {
            CoordinatesProperty.SetValue(value);
        }
    }

    public EZData.Property<string> LevelProperty
    {
        get
        {
            return _privateLevelProperty;
        }
    }

    public string Level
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

    protected override void CreateControls()
    {
        // The base runs first. A point at X 12, Y 34 then gives the text "X:12, Y:34".
        base.CreateControls();

        // Coordinates and the icon are set once at creation. Later changes to the location do not
        // update them.
        Coordinates = string.Format("X:{0}, Y:{1}", Data.WorldLocationPoint.X, Data.WorldLocationPoint.Y);

        // The icon path is looked up from the whole location, not only its point, and is passed to
        // SetImage together with ImageProperty, which Image reads back.
        var icon = DataHelper.GetLocationIconPath(Data.WorldLocation);
        SetImage(ImageProperty, icon);
    }

    /// <summary>
    /// Empty, with no effect.
    /// </summary>
    public void GoToPoint()
    {
        
    }

}
