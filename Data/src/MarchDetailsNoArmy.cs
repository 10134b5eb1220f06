/*
 * Shows a placeholder panel from the NoArmy prefab with a caption that the prefab binds to through
 * CaptionProperty.
 */
using System;
using EZData;

public class MarchDetailsNoArmy : DynamicControl
{
    private readonly Property<string> _privateCaptionProperty = new Property<string>();
    
    public MarchDetailsNoArmy() : base("BuildingsPanel/CommandCenter/MarchDetail/NoArmy")
    {
        IsFlexibleWidth = true;
    }

    public Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }
    public String Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    public override Point PreferableSize
    {
        get
        {
            // The size is fixed at 718 by 166, whatever the caption holds or the base layout would
            // give.
            return new Point(718, 166);
        }
    }
}
