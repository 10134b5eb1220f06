/*
 * Caption bar for dialogs, with a text, a close button shown by default, and a preferred size of
 * the given width by 82 high. Closing raises CloseClicked when anything is subscribed; otherwise
 * it plays the close sound and goes back one panel. Clean drops all subscribers.
 */
using UnityEngine;

public class DialogCaptionControl : DialogControl
{
    public DialogCaptionControl(string text = null, string prefab = null, int width = 570) :
        base(!string.IsNullOrEmpty(prefab) ? prefab : "DialogCaption2")
    {
        _preferableWidth = width;

        // Null or empty text leaves Text unset, so a caller can set it afterwards, as
        // BuildingIsInProcessDialog does.
        if (!string.IsNullOrEmpty(text))
        {
            Text = text;
        }

        CloseButtonVisible = true;
    }

    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateCloseButtonVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> CloseButtonVisibleProperty
    {
        get { return _privateCloseButtonVisibleProperty; }
    }

    public bool CloseButtonVisible
    {
        get { return CloseButtonVisibleProperty.GetValue(); }
        set { CloseButtonVisibleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(_preferableWidth, 82, 0);
        }
    }

    public void CloseClick()
    {
        // Any subscriber replaces the default behaviour completely, including the sound, so a
        // handler must go back itself if that is wanted.
        if (CloseClicked != null)
        {
            CloseClicked();
        }
        else
        {
            SoundManager.Instance.PlaySoundByName("window_close", false);
            PanelManager.Back();
        }
    }

    public event EmptyHandler CloseClicked;

    public override void Clean()
    {
        base.Clean();

        CloseClicked = null;
    }

    private int _preferableWidth;
}
