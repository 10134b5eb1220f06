/*
 * Caption bar for a panel with bindable text and close-button object. CloseClick and BackClick
 * play a sound, then raise their events if anything is subscribed, or else fall back to
 * PanelManager navigation. BackWasClicked latches, so the back action runs at most once until
 * Clean or Pooled resets it.
 */
using EZData;
using UnityEngine;

public class PanelCaptionControl : DynamicControl
{
    public event EmptyHandler BackClickEvent;
    public event EmptyHandler CloseClickEvent;

    public bool BackOnClose { get; set; }
    public bool BackWasClicked { get; set; }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    private readonly Property<GameObject> _privateCloseButtonGameObjectProperty = new Property<GameObject>();

    public PanelCaptionControl() : base("PanelCaption")
    {
        BackOnClose = false;
        BackWasClicked = false;
    }

    public override Point PreferableSize
    {
        // Fixed height of 88 with a width of 0.
        get { return new Point(0, 88); }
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

    public Property<GameObject> CloseButtonGameObjectProperty
    {
        get { return _privateCloseButtonGameObjectProperty; }
    }

    public GameObject CloseButtonGameObject
    {
        get { return CloseButtonGameObjectProperty.GetValue(); }

        set { CloseButtonGameObjectProperty.SetValue(value); }
    }

    public void CloseClick()
    {
        SoundManager.Instance.PlaySoundByName("window_close");

        // Subscribers to CloseClickEvent replace the default action. Without any, BackOnClose
        // chooses between PanelManager.Back and CloseAll.
        if (CloseClickEvent == null)
        {
            if (BackOnClose)
                PanelManager.Back();
            else
                PanelManager.CloseAll();
        }
        else
            CloseClickEvent();      
    }

    public void BackClick()
    {
        // Ignored, without any sound, while a panel is opening.
        if (PanelManager.Instance.IsPanelOpening)
            return;

        SoundManager.Instance.PlaySoundByName("window_close");

        // The sound plays even on repeated clicks, but the back action runs only once until
        // BackWasClicked is cleared.
        if (BackWasClicked)
            return;
        BackWasClicked = true;

        if (BackClickEvent == null)
            PanelManager.Back();
        else
            BackClickEvent();
    }

    public override void Clean()
    {
        base.Clean();

        // Clean drops the subscribers and the latch but keeps BackOnClose; Pooled also resets
        // BackOnClose to false.
        BackClickEvent = null;
        CloseClickEvent = null;
        BackWasClicked = false;
    }

    public override void Pooled()
    {
        base.Pooled();

        BackClickEvent = null;
        CloseClickEvent = null;
        BackOnClose = false;
        BackWasClicked = false;
    }
}
