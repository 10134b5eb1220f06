/*
 * A tab that shows a WonderInfoPanelControl inside a scroll, under a 20-unit spacer. Whenever the
 * world location changes, the tab rebuilds its children from scratch. Clean removes the location
 * subscription.
 */
using Data;
using EZData;

public class WonderInfoTabContent : DynamicControl
{
    public WonderInfoTabContent() : base("EmptyControlWithBackground")
    {
    }

    private Scroll _scroll;

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        AddChild(new VBorderSpacingControl(20));
        AddChild(_scroll = new Scroll());
        _scroll.AddChild(new WonderInfoPanelControl());
        Data.WorldLocationChanged += WorldLocationChangedHandler;
    }

    private void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
    {
        // Updates are locked while the children are torn down and recreated, so layout runs once
        // on the rebuilt content.
        LockUpdate(true);
        CleanChilds();
        if (Data != null)
        {
            // CreateControls subscribes again, so the handler is removed first to keep a single
            // subscription.
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
        CreateControls();
        LockUpdate(false);
    }

    public override void Clean()
    {
        base.Clean();
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
    }
}
