/// <summary>
/// Horizontal layout anchored to the center, with its preferred size fixed at width 768 and height
/// 0.
/// </summary>
public class FlexibleHorizontalLayout : HorizontalLayout
{
    public FlexibleHorizontalLayout()
        : base(HorizontalAnchor.Center)
    {
        
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 0);
        }
    }
}
