/*
 * Loading-screen panel whose bindable properties hold a progress value, a status text, a text
 * colour and two visibility flags. SetProgress and IncrementStep both write the progress, turn the
 * progress display on and build the status text. Showing the panel also turns the progress display
 * on. DebugText and UserID can be read but not changed through their plain properties.
 */
using System;
using EZData;
using UnityEngine;

public class LoadScreenPanel : PanelControl
{
    /*
     * Property name="Progress" type="float" value="0" description="loading progress 0-1 bar"
     */
    private readonly Property<float> _privateProgressProperty = new Property<float>();
    public Property<float> ProgressProperty
    {
        get { return _privateProgressProperty; }
    }
    public float Progress
    {
        get { return ProgressProperty.GetValue(); }
        set { _privateProgressProperty.SetValue(value); }
    }

    /*
     * Property name="Text" type="string" value="null" description="loading status text"
     */
    private readonly Property<string> _privateTextProperty = new Property<string>();
    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }
    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { _privateTextProperty.SetValue(value); }
    }

    /*
     * Property name="DebugText" type="string" value="null" description="debug text, assignments are ignored"
     */
    private readonly Property<string> _privateDebugTextProperty = new Property<string>();
    public Property<string> DebugTextProperty
    {
        get { return _privateDebugTextProperty; }
    }
    /// <summary>
    /// Because the setter discards its value, this reads the property's default unless code writes
    /// to DebugTextProperty directly.
    /// </summary>
    public string DebugText
    {
        set { }
        get { return DebugTextProperty.GetValue(); }
    }

    /*
    * Property name="Color" type="Color" value="null" description="color text in loading window"
    */
    private readonly Property<Color> _privateColorProperty = new Property<Color>();

    public Property<Color> ColorProperty
    {
        get { return _privateColorProperty; }
    }

    public Color Color
    {
        get { return ColorProperty.GetValue(); }
        set { _privateColorProperty.SetValue(value); }
    }

    /*
    * Property name="ProgressVisible" type="Boolean" value="false" description="trigger loading progress bar and info text visibility"
    */
    private readonly Property<bool> _privateProgressVisibleProperty = new Property<bool>();
    public Property<bool> ProgressVisibleProperty
    {
        get { return _privateProgressVisibleProperty; }
    }
    public bool ProgressVisible
    {
        get { return ProgressVisibleProperty.GetValue(); }
        set { _privateProgressVisibleProperty.SetValue(value); }
    }

    /*
    * Property name="WaitAnimationVisible" type="Boolean" value="false" description="if game is loading, show animation"
    */
    private readonly Property<bool> _privateWaitAnimationVisibleProperty = new Property<bool>();
    public Property<bool> WaitAnimationVisibleProperty
    {
        get { return _privateWaitAnimationVisibleProperty; }
    }
    public bool WaitAnimationVisible
    {
        get { return WaitAnimationVisibleProperty.GetValue(); }
        set { _privateWaitAnimationVisibleProperty.SetValue(value); }
    }

    /*
     * Property name="UserID" type="String" value="null" description="user id, assignments are ignored"
     */
    private readonly Property<string> _privateUserIDProperty = new Property<string>();
    public Property<string> UserIDProperty
    {
        get { return _privateUserIDProperty; }
    }

    /// <summary>
    /// Reads the property's default unless code writes to UserIDProperty directly, since this
    /// setter discards its value.
    /// </summary>
    public string UserID
    {
        set
        {
        }
        get
        {
            return UserIDProperty.GetValue();
        }
    }

    protected override void Showed()
    {
        base.Showed();
        // Turns the progress display on every time the panel is shown, even before any progress
        // has been reported.
        ProgressVisible = true;
    }

    /// <summary>
    /// Appends the percent only when it is above zero. ("Unpacking ", 0.42f) gives "Unpacking "
    /// followed by 42 percent as p0 formats it in the current culture. With the default 0, the text
    /// is shown alone.
    /// </summary>
    public void SetProgress(string text, float percent = 0f)
    {
        ProgressVisible = true;
        Progress = percent;
        Text = percent > 0 ? text + percent.ToString("p0") : text;
    }

    /// <summary>
    /// Unlike SetProgress, always appends the percent, so 0 shows "Loading... " followed by zero
    /// percent formatted by p0.
    /// </summary>
    public void IncrementStep(float progress)
    {
        ProgressVisible = true;
        Progress = progress;
        Text = "Loading... " + progress.ToString("p0");
    }
}
