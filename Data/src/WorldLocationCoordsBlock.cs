/*
 * Shows a fixed-size dialog block with the location's X and Y coordinates as bound text, set once
 * when the controls are created.
 */
using Data;
using EZData;

public class WorldLocationCoordsBlock : DialogControl
{
    /// <summary>
    /// Backing bindable property; Text reads and writes through it.
    /// </summary>
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public WorldLocationCoordsBlock():base("World/LocationCoordsBlock")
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
            // Fixed preferred size of 512 by 104.
            return new Point(512, 104, 0);
        }
    }


    protected override void CreateControls()
    {
        base.CreateControls();

        // Set only at creation, so a later change of point is not reflected.
        Text = "x: " + Data.WorldLocationPoint.X + " y: " + Data.WorldLocationPoint.Y;
    }   
}
