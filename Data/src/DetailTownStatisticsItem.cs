/*
 * Makes one row of the statistics list. The surface code picks one of three prefabs and decides
 * which bindable properties get filled. The constructor only stores its arguments; CreateControls
 * copies them into EZData Property objects, and those Property objects are what the prefab's
 * labels read. With isMark set, the value text is replaced by a checkbox.
 */
using UnityEngine;
using EZData;

public class DetailTownStatisticsItem : DynamicControl
{
    /// <summary>
    /// Surface codes. Any value other than 0 or 1 loads the building prefab, but CreateControls
    /// only fills fields for exactly 0, 1 and 2.
    /// </summary>
    public const int ITEM = 0;
    public const int SEPARATOR = 1;
    public const int BUILDING = 2;
    
    private readonly int _surface;
    private readonly string _caption;
    private readonly string _value;
    private readonly string _buildingLevel;
    
    protected Scroll _scroll;
    
    private bool _isMark;
             
    /// <summary>
    /// The prefab path is chosen here, before the stored fields exist, so it has to be worked out
    /// from the surface argument itself.
    /// </summary>
    public DetailTownStatisticsItem(int surface, string caption, string value, string buildingLevel = "", bool isMark = false) : base("BuildingsPanel/Castle/" + (surface == ITEM ? "DetailTownStatisticsItem" : surface == SEPARATOR ? "DetailTownStatisticsItemSepatator" : "DetailTownStatisticsBuildingItem"))
    {
        _surface = surface;
        _caption = caption;
        _value = value;
        _buildingLevel = buildingLevel;
        _isMark = isMark;
    }

    /// <summary>
    /// Each field below follows one pattern: a private Property backing field, a getter for the
    /// binding, and a plain wrapper that gets or sets the value.
    /// </summary>
    private readonly Property<string> _privateItemCaptionProperty = new Property<string>();

    public Property<string> ItemCaptionProperty
    {
        get { return _privateItemCaptionProperty; }
    }

    public string ItemCaption
    {
        get { return ItemCaptionProperty.GetValue(); }
        set { ItemCaptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateItemValueProperty = new Property<string>();

    public Property<string> ItemValueProperty
    {
        get { return _privateItemValueProperty; }
    }

    public string ItemValue
    {
        get { return ItemValueProperty.GetValue(); }
        set { ItemValueProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateBuildingCaptionProperty = new Property<string>();

    public Property<string> BuildingCaptionProperty
    {
        get { return _privateBuildingCaptionProperty; }
    }

    public string BuildingCaption
    {
        get { return BuildingCaptionProperty.GetValue(); }
        set { BuildingCaptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateGainCaptionProperty = new Property<string>();

    public Property<string> GainCaptionProperty
    {
        get { return _privateGainCaptionProperty; }
    }

    public string GainCaption
    {
        get { return GainCaptionProperty.GetValue(); }
        set { GainCaptionProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateLevelCaptionProperty = new Property<string>();

    public Property<string> LevelCaptionProperty
    {
        get { return _privateLevelCaptionProperty; }
    }

    public string LevelCaption
    {
        get { return LevelCaptionProperty.GetValue(); }
        set { LevelCaptionProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Both checkbox properties are written only on the isMark path.
    /// </summary>
    private readonly Property<bool> _privateUnlockCheckBoxVisibleProperty = new Property<bool>();

    public Property<bool> UnlockCheckBoxVisibleProperty
    {
        get { return _privateUnlockCheckBoxVisibleProperty; }
    }

    public bool UnlockCheckBoxVisible
    {
        get { return UnlockCheckBoxVisibleProperty.GetValue(); }
        set { UnlockCheckBoxVisibleProperty.SetValue(value); }
    }
    
    private readonly Property<bool> _privateUnlockEnabledProperty = new Property<bool>();

    public Property<bool> UnlockEnabledProperty
    {
        get { return _privateUnlockEnabledProperty; }
    }

    public bool UnlockEnabled
    {
        get { return UnlockEnabledProperty.GetValue(); }
        set { UnlockEnabledProperty.SetValue(value); }
    }
       
    public override Point PreferableSize
    {
        get
        {                             
            // Width is fixed at 740 and height comes from the UIWidget on the "Border" child.
            // ContentTransform is null without an Instance, so this must only be read once the
            // instance exists.
            int height = ContentTransform.GetComponent<UIWidget>().height;
            return new Point(740, height);
        }
    }
        
    protected override Transform ContentTransform
    {
        get { return Instance ? Instance.transform.Find("Border") : null; }
    }
    
    /// <summary>
    /// Plain items get a caption and a value. Separators keep only the caption, so any value passed
    /// in is dropped. Building rows fill their own three properties instead.
    /// </summary>
    protected override void CreateControls()
    {
        switch(_surface)
        {
            case ITEM:
                ItemCaption = _caption;
                ItemValue = _value;
                break;
                
            case SEPARATOR:
                ItemCaption = _caption;
                ItemValue = string.Empty;
                break;
                
            case BUILDING:
                BuildingCaption = _caption;
                LevelCaption = _buildingLevel;
                GainCaption = _value;
                break;
        }
        
        // Marked rows clear the value text and show the checkbox. It is enabled unless the value
        // is exactly "+0%", so "1%" enables it and "+0%" disables it.
        if(_isMark)
        {
            ItemValue = string.Empty;
            UnlockCheckBoxVisible = true;       
            UnlockEnabled = _value != "+0%";
        }
    }
}
