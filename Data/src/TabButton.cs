/*
 * Holds the bindable state for one tab button: selection, caption, icons and two counters. Clicks
 * are re-raised through Clicked with the button itself. Pressing turns on the click effect, and
 * releasing sets it back to match Selected, so only the selected tab keeps it. The layout
 * direction is read from a parent Tabs during CreateControls, and a vertical or unparented button
 * reports an empty preferred size.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class TabButton : DynamicControl
{
    public event ParameterHandler<TabButton> Clicked;

    /// <summary>
    /// Kept from the constructor and applied to both icon properties only when the controls are
    /// created.
    /// </summary>
    private readonly string _spriteIcon;
    /// <summary>
    /// Stays false unless the parent is a Tabs, and while it is false PreferableSize returns an
    /// empty point.
    /// </summary>
    private bool _isHorizontal;

    private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

    public Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }

    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set
        {
            SelectedProperty.SetValue(value);
            // This reads the value just stored, so the click effect follows selection.
            ClickEffectEnable = Selected;
        }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsOnlyAdditionalProperty = new Property<bool>();

    public Property<bool> IsOnlyAdditionalProperty
    {
        get { return _privateIsOnlyAdditionalProperty; }
    }

    public bool IsOnlyAdditional
    {
        get { return IsOnlyAdditionalProperty.GetValue(); }
        set { IsOnlyAdditionalProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsOnlyCounterProperty = new Property<bool>();

    public Property<bool> IsOnlyCounterProperty
    {
        get { return _privateIsOnlyCounterProperty; }
    }

    public bool IsOnlyCounter
    {
        get { return IsOnlyCounterProperty.GetValue(); }
        set { IsOnlyCounterProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsBothCountersProperty = new Property<bool>();

    public Property<bool> IsBothCountersProperty
    {
        get { return _privateIsBothCountersProperty; }
    }

    public bool IsBothCounters
    {
        get { return IsBothCountersProperty.GetValue(); }
        set { IsBothCountersProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSpriteIconProperty = new Property<string>();

    public Property<string> SpriteIconProperty
    {
        get { return _privateSpriteIconProperty; }
    }

    public string SpriteIcon
    {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSmallSpriteIconProperty = new Property<string>();

    public Property<string> SmallSpriteIconProperty
    {
        get { return _privateSmallSpriteIconProperty; }
    }

    public string SmallSpriteIcon
    {
        get { return SmallSpriteIconProperty.GetValue(); }
        set { SmallSpriteIconProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCounterProperty = new Property<int>();

    public Property<int> CounterProperty
    {
        get { return _privateCounterProperty; }
    }

    public int Counter
    {
        get { return CounterProperty.GetValue(); }
        set { CounterProperty.SetValue(value); }
    }

    private readonly Property<int> _privateAdditionalCounterProperty = new Property<int>();

    public Property<int> AdditionalCounterProperty
    {
        get { return _privateAdditionalCounterProperty; }
    }

    public int AdditionalCounter
    {
        get { return AdditionalCounterProperty.GetValue(); }
        set { AdditionalCounterProperty.SetValue(value); }
    }

    public TabButton(string prefabName = null, string caption = null, string spriteIcon = "") : base(prefabName)
    {
        // A null or empty name falls back to the "TabButton" prefab.
        if (string.IsNullOrEmpty(prefabName))
        {
            PrefabName = "TabButton";
        }

        // An empty caption leaves Text unset rather than overwriting it.
        if (!string.IsNullOrEmpty(caption))
        {
            Text = caption;
        }

        _spriteIcon = spriteIcon;
        IsFlexibleWidth = true;
    }

    public void Click()
    {
        if (Clicked != null)
        {
            Clicked(this);
        }
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = Selected;
    }

    protected override void CreateControls()
    {
        // Only a Tabs parent supplies a direction; any other parent leaves _isHorizontal as it
        // was.
        var parent = Parent as Tabs;
        {
            if (parent != null) _isHorizontal = parent.IsHorizontal;
        }

        base.CreateControls();

        SmallSpriteIcon = _spriteIcon;

        // The same icon name goes to both the small and the normal icon.
        SpriteIcon = _spriteIcon;
    }

    public override Point PreferableSize
    {
        get
        {
            return !_isHorizontal? new Point() : base.PreferableSize;
        }
    }

    /// <summary>
    /// Sets one of the three display flags from the counters, e.g. Counter 2 and AdditionalCounter
    /// 0 give IsOnlyCounter. When both counters are 0, or either is negative, no branch matches and
    /// all three flags keep their previous values.
    /// </summary>
    public void UpdateCounter()
    {
        if (Counter > 0 && AdditionalCounter == 0)
        {
            IsOnlyCounter = true;
            IsOnlyAdditional = false;
            IsBothCounters = false;
        }

        if (Counter == 0 && AdditionalCounter > 0)
        {
            IsOnlyCounter = false;
            IsOnlyAdditional = true;
            IsBothCounters = false;
        }

        if (Counter > 0 && AdditionalCounter > 0)
        {
            IsOnlyCounter = false;
            IsOnlyAdditional = false;
            IsBothCounters = true;
        }
    }
}
