/*
 * Displays a fixed localized notice in a dialog block of 512 by 104, saying the location is not
 * captured and the city can be transferred.
 */
using Data;
using EZData;

public class WorldLocationTextBlock : DialogControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public WorldLocationTextBlock():base("World/LocationTextBlock")
    {

    }

    public EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(512, 104, 0);
        }
    }

    protected override void CreateControls()
    {
        // The text is assigned before base.CreateControls runs.
        Text = Language.Locations_Dialog.LocationIsNotCapturedTransferringCityPossible;

        base.CreateControls();
    }
}
