using EZData;
using UnityEngine;

/// <summary>
/// Location dialog block with a single button. The subclass sets the caption and decides what the
/// button does; the button shows again on each update unless the subclass hides it.
/// </summary>
public abstract class OneButtonBlock : DialogControl
{
    private readonly Property<string> _privateTextProperty = new Property<string>();

    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

    private readonly Property<GameObject> _privateButtonGameObjectProperty = new Property<GameObject>();

    protected OneButtonBlock(string prefabName) : base(string.IsNullOrEmpty(prefabName) ? "World/OneButtonBlock" : prefabName)
    {
    }

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<bool> ButtonVisibleProperty
    {
        get { return _privateButtonVisibleProperty; }
    }

    public bool ButtonVisible
    {
        get { return ButtonVisibleProperty.GetValue(); }
        set { ButtonVisibleProperty.SetValue(value); }
    }

    public Property<GameObject> ButtonGameObjectProperty
    {
        get { return _privateButtonGameObjectProperty; }
    }

    public GameObject ButtonGameObject
    {
        get { return ButtonGameObjectProperty.GetValue(); }
        set { ButtonGameObjectProperty.SetValue(value); }
    }

    public abstract void ButtonClick();

    protected override void UpdateControls()
    {
        base.UpdateControls();

        ButtonVisible = true;
    }
}
