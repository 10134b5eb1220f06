/*
 * A button control with bindable text, side-corner visibility and enabled state. Calling Click
 * raises Clicked. PreferableSize measures the instantiated widget once and reuses that size
 * afterwards.
 */
using EZData;
using UnityEngine;

public class CommonButton : DynamicControl {
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty { get { return _privateTextProperty; } }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateSideCornersVisibleProperty = new Property<bool>();

    public Property<bool> SideCornersVisibleProperty { get { return _privateSideCornersVisibleProperty; } }

    public bool SideCornersVisible
    {
        get { return SideCornersVisibleProperty.GetValue(); }
        set { SideCornersVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateEnabledProperty = new Property<bool>();

    public Property<bool> EnabledProperty { get { return _privateEnabledProperty; } }

    public bool Enabled
    {
        get { return EnabledProperty.GetValue(); }
        set { EnabledProperty.SetValue(value); }
    }

    public event EmptyHandler Clicked;

    public CommonButton(string prefab, string text = null, bool sideCornersVisible = true) : base(prefab) {
        // Null or empty text leaves Text at whatever the bound property already holds.
        if (!string.IsNullOrEmpty(text)) Text = text;
        SideCornersVisible = sideCornersVisible;
        Enabled = true;
    }

    public void Click() {
        // With no subscribers, Click does nothing.
        if (Clicked != null) Clicked();
    }

    private Point originalSize;
    public override Point PreferableSize {
        get {
            // Only a real measurement is cached. While the button is hidden, an empty point is
            // returned without caching, so it is measured again once visible.
            if (originalSize != null) return originalSize;

            if (!Visible || !WeakVisible) return new Point();
            Bounds b = NGUIMath.CalculateRelativeWidgetBounds(Instance.transform);
            // A flexible dimension reports 0 so layout can stretch it. A fixed one uses the
            // rounded size of the widget bounds.
            originalSize = new Point(Mathf.RoundToInt(IsFlexibleWidth ? 0 : b.size.x),
                Mathf.RoundToInt(IsFlexibleHeight ? 0 : b.size.y));
            return originalSize;
        }
    }
}
