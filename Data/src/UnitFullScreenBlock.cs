/*
 * Holds a unit's full-screen picture: the constructor keeps the skin, and CreateControls, after
 * the base control's own, passes ImageProperty and that skin to SetImage.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Full screen picture of a unit, loaded from the unit's skin.
/// </summary>
public class UnitFullScreenBlock : DynamicControl
{
    private readonly string _skin;
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public UnitFullScreenBlock(string skin)
        : base("BuildingsPanel/Barrack/Unit/UnitFullScreenBlock")
    {
        _skin = skin;
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    /// <summary>
    /// Goes through ImageProperty, so setting an equal texture raises no change for its listeners.
    /// </summary>
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();
        SetImage(ImageProperty, _skin);
    }
}
