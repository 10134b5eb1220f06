/*
 * Shows a task message with an optional button and a time-left text. The constructor picks the
 * prefab, using TaskWarningMessage when none is given, and hides the button for simple messages.
 * It also stores whether the button leads to the VIP panel or the alliance panel. Callers push the
 * time text through UpdateView.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Input = UnityEngine.Input;

#pragma warning disable 67, 1591

public class TaskMessageBlock : DynamicControl
{
    /// <summary>
    /// Chooses the panel ButtonClick opens: VipAccountPanel when true, AlliancePanel otherwise.
    /// </summary>
    private bool _isVip;

    public TaskMessageBlock(string text, string prefabName, bool simple, string buttonText = null, bool isVip = false) : base(prefabName ?? "TaskWarningMessage")
    {
        Text = text;
        // A simple message has no button, and buttonText may stay null in that case.
        ButtonIsVisible = !simple;
        ButtonText = buttonText;

        _isVip = isVip;
    }

    public Property<string> TextProperty { get { return _privateTextProperty; } }
    private readonly Property<string> _privateTextProperty = new Property<string>();

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<bool> ButtonIsVisibleProperty { get { return _privateButtonIsVisibleProperty; } }
    private readonly Property<bool> _privateButtonIsVisibleProperty = new Property<bool>();

    public bool ButtonIsVisible
    {
        get { return ButtonIsVisibleProperty.GetValue(); }
        set { ButtonIsVisibleProperty.SetValue(value); }
    }

    public Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } }
    private readonly Property<string> _privateButtonTextProperty = new Property<string>();

    public string ButtonText
    {
        get { return ButtonTextProperty.GetValue(); }
        set { ButtonTextProperty.SetValue(value); }
    }

    public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();

    public string TimeLeft
    {
        get { return TimeLeftProperty.GetValue(); }
        set { TimeLeftProperty.SetValue(value); }
    }

    public void ButtonClick()
    {
        if (_isVip)
        {
            PanelManager.Instance.OpenPanel(typeof(VipAccountPanel));
        }
        else
        {
            PanelManager.Instance.OpenPanel(typeof(AlliancePanel));
        }
    }

    public override Point PreferableSize
    {
        // Returns a default-constructed Point instead of a fixed size.
        get { return new Point(); }
    }

    /// <summary>
    /// The caller formats the time; this only stores the ready string in the bound TimeLeft value.
    /// </summary>
    public void UpdateView(string secondsToString)
    {
        TimeLeft = secondsToString;
    }
}
