/*
 * Shows how far our march staying at a location has got in mining it. UpdateData does all the work
 * and runs from both UpdateControls and FrameUpdate. It looks up our staying march at the point
 * for Data.CityId and decides visibility from it and from ownership. It then derives the slider
 * fraction and the current and maximum amounts, each with a comma-formatted string. The maximum is
 * the march's mining capacity, while the current amount is computed from elapsed time rather than
 * read from the server.
 */
using Data;
using EZData;

/// <summary>
/// Shows mining progress for a march staying at the location. It is refreshed every frame.
/// </summary>
public class WorldLocationMarchBlock : DialogControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds the estimated mined amount as an int, derived from SliderValue in UpdateData.
    /// </summary>
    private readonly EZData.Property<int> _privateCurrentResourcesProperty = new EZData.Property<int>();

    private readonly EZData.Property<string> _privateCurrentResourcesStringProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds the march's mining capacity, the upper bound shown next to the current amount.
    /// </summary>
    private readonly EZData.Property<int> _privateMaxResourcesProperty = new EZData.Property<int>();

    private readonly EZData.Property<string> _privateMaxResourcesStringProperty = new EZData.Property<string>();

    /// <summary>
    /// Holds the elapsed fraction of the march's total time. It lies between 0 and 1 while
    /// RemainingTime lies between 0 and TotalTime.
    /// </summary>
    private readonly EZData.Property<float> _privateSliderValueProperty = new EZData.Property<float>();

    public WorldLocationMarchBlock():base("World/LocationMarchBlock")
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

    public EZData.Property<int> CurrentResourcesProperty
    {
        get
        {
            return _privateCurrentResourcesProperty;
        }
    }

    public int CurrentResources
    {
        get
        {
            return CurrentResourcesProperty.GetValue();
        }

        set
        {
            CurrentResourcesProperty.SetValue(value);
        }
    }

    public EZData.Property<string> CurrentResourcesStringProperty
    {
        get
        {
            return _privateCurrentResourcesStringProperty;
        }
    }

    public string CurrentResourcesString
    {
        get
        {
            return CurrentResourcesStringProperty.GetValue();
        }

        set
        {
            CurrentResourcesStringProperty.SetValue(value);
        }
    }

    public EZData.Property<int> MaxResourcesProperty
    {
        get
        {
            return _privateMaxResourcesProperty;
        }
    }

    public int MaxResources
    {
        get
        {
            return MaxResourcesProperty.GetValue();
        }

        set
        {
            MaxResourcesProperty.SetValue(value);
        }
    }

    public EZData.Property<string> MaxResourcesStringProperty
    {
        get
        {
            return _privateMaxResourcesStringProperty;
        }
    }

    public string MaxResourcesString
    {
        get
        {
            return MaxResourcesStringProperty.GetValue();
        }

        set
        {
            MaxResourcesStringProperty.SetValue(value);
        }
    }

    public EZData.Property<float> SliderValueProperty
    {
        get
        {
            return _privateSliderValueProperty;
        }
    }

    public float SliderValue
    {
        get
        {
            return SliderValueProperty.GetValue();
        }

        set
        {
            SliderValueProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Requested layout size of 530 by 102.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(530, 102, 0);
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // Fills the values as soon as the block is laid out, so the first frame does not show
        // empty fields.
        UpdateData();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // The base frame update runs first, then the values are recomputed from the march's
        // current remaining time.
        UpdateData();
    }

    private void UpdateData()
    {
        // FrameUpdate can run before data is assigned, so this returns early on null.
        if (Data == null) return;

        var location = Data.WorldLocation;
        // Only a march in the stay direction counts. A march still heading there or returning does
        // not drive this block.
        var marchData = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_STAY);

        // Our own resource location keeps the block visible even with no staying march. The values
        // then keep whatever was set last.
        if(Core.Game.KingdomManager.IsMyResourceLocation(location, Data.CityId))
        {
            Visible = true;
        }
        else
        {
            // On a location that is not our resource location, the block shows only while a
            // staying march exists.
            Visible = marchData != null;
        }

        if (!Visible) return;

        if (marchData == null) return;

        // Progress is the elapsed share of the total time. For example, 100 total and 25 remaining
        // gives 0.75. A TotalTime of zero is not guarded here.
        SliderValue = (marchData.TotalTime - marchData.RemainingTime) / marchData.TotalTime;
        Text = Language.Locations_Dialog.ResourceProductionInProgress;
        MaxResources = marchData.MiningCapacity;
        // MaxResources is set first so the string is built from the value just stored, with ","
        // passed as the separator.
        MaxResourcesString = Helper.FormatNumberWithSeparator(MaxResources, 0, ",");
        // The mined amount is estimated from progress, not reported. For example, 0.75 × 4000
        // gives 3000, with the fraction truncated.
        CurrentResources = (int)(SliderValue * marchData.MiningCapacity);
        // The string is built from the truncated int, so for example 3000 is formatted, not
        // 3000.9.
        CurrentResourcesString = Helper.FormatNumberWithSeparator(CurrentResources, 0, ",");
    }
}
