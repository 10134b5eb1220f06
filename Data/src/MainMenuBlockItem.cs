/*
 * Represents one main menu button: a label, an icon loaded from the resource path "MainMenu/" plus
 * the sprite name, and a bound click effect flag. ClickHandler reports the item's index through
 * OnClickEvent, which MainMenuBlock subscribes to right after creating each item. PressStart and
 * PressEnd switch the click effect on and off while the button is held.
 */
using EZData;
using UnityEngine;


public class MainMenuBlockItem : DynamicControl
{
    public delegate void OnClickDel(int id);

    #region Fields

    /// <summary>
    /// A public delegate field rather than an event. ClickHandler invokes it directly, so a handler
    /// must be attached before the first click.
    /// </summary>
    public OnClickDel OnClickEvent;

    private readonly Property<string> _labelProperty = new Property<string>();

    private readonly Property<Texture2D> _iconSourceProperty = new Property<Texture2D>();

    private readonly Property<bool> _clickEffectEnableProperty = new Property<bool>();

    /// <summary>
    /// Index given by MainMenuBlock; it is the value reported to OnClickEvent.
    /// </summary>
    private readonly int _id;

    #endregion

    #region Constructors

    public MainMenuBlockItem(int id, string text, string spriteName)
        : base("MainMenu/MainMenuBlockItem")
    {
        _id = id;
        Label = text;
        SetImageFromResource(IconSourceProperty, "MainMenu/" + spriteName);
        // The click effect starts off and shows only between PressStart and PressEnd.
        ClickEffectEnable = false;
    }

    #endregion

    #region Properties

    public Property<string> LabelProperty
    {
        get { return _labelProperty; }
    }

    public string Label
    {
        get { return LabelProperty.GetValue(); }
        set { LabelProperty.SetValue(value); }
    }

    public Property<Texture2D> IconSourceProperty
    {
        get { return _iconSourceProperty; }
    }

    public Texture2D IconSource
    {
        get { return IconSourceProperty.GetValue(); }
        set { IconSourceProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _clickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    #endregion

    public void ClickHandler()
    {
        OnClickEvent(_id);
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
}
