/*
 * Wraps a full-screen unit block for the given skin name in a background control with a zero
 * preferred size. It also exposes a bindable Image texture property.
 */
using EZData;
using UnityEngine;

public class UnitFullscreenContent : DynamicControl
{
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private string _skin;

    public UnitFullscreenContent(string skin) : base("EmptyControlWithBackground")
    {
        _skin = skin;
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(0, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new UnitFullScreenBlock(_skin));
    }
}
