/*
 * Shows the body of an alert: an information text and a yes button, plus a no button only when the
 * caller supplies a no action. The Data dictionary drives everything. CreateControls reads the
 * text, the button labels and the dignity id, and the click handlers look up "yesAction",
 * "noAction" and "closeAction" only at the moment of the click. AlertDialog creates this control
 * and calls DefaultClick when its caption's close button is pressed.
 */
using System;
using EZData;
using UnityEngine;


public class AlertContentElements : DynamicControl
{
    #region Fields

    private readonly Property<string> _textProperty = new Property<string>();

    private readonly Property<Vector3> _informationTextLocalPositionProperty = new Property<Vector3>();

    private readonly Property<string> _yesButtonTextProperty = new Property<string>();

    private readonly Property<string> _noButtonTextProperty = new Property<string>();

    private readonly Property<bool> _noButtonVisibleProperty = new Property<bool>();

    private readonly Property<Vector3> _yesButtonPositionProperty = new Property<Vector3>();

    #endregion

    #region Constructors

    /// <summary>
    /// A null or empty prefab name selects the default "AlertContentElements" prefab; AlertDialog
    /// passes "AlertSmallBordersContent" for dignity alerts and an empty string otherwise.
    /// </summary>
    public AlertContentElements(string prefab = null)
        : base(String.IsNullOrEmpty(prefab) ? "AlertContentElements" : prefab)
    { }

    #endregion

    public override Point PreferableSize
    {
        get { return new Point(); }
    }

    #region properties

    public Property<string> TextProperty
    {
        get { return _textProperty; }
    }

    public string InformationText
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<Vector3> InformationTextLocalPositionProperty
    {
        get { return _informationTextLocalPositionProperty; }
    }

    public Vector3 InformationTextLocalPosition
    {
        get { return InformationTextLocalPositionProperty.GetValue(); }
        set { InformationTextLocalPositionProperty.SetValue(value); }
    }

    public Property<string> YesButtonTextProperty
    {
        get { return _yesButtonTextProperty; }
    }

    public string YesButtonText
    {
        get { return YesButtonTextProperty.GetValue(); }
        set { YesButtonTextProperty.SetValue(value); }
    }

    public Property<string> NoButtonTextProperty
    {
        get { return _noButtonTextProperty; }
    }

    public string NoButtonText
    {
        get { return NoButtonTextProperty.GetValue(); }
        set { NoButtonTextProperty.SetValue(value); }
    }

    public Property<bool> NoButtonVisibleProperty
    {
        get { return _noButtonVisibleProperty; }
    }

    public bool NoButtonVisible
    {
        get { return NoButtonVisibleProperty.GetValue(); }
        set { NoButtonVisibleProperty.SetValue(value); }
    }

    public Property<Vector3> YesButtonPositionProperty
    {
        get { return _yesButtonPositionProperty; }
    }

    public Vector3 YesButtonPosition
    {
        get { return YesButtonPositionProperty.GetValue(); }
        set { YesButtonPositionProperty.SetValue(value); }
    }

    #endregion

    /// <summary>
    /// Does nothing once Data is gone or the panel is being cleaned. It does not close the panel
    /// itself; any closing is left to the supplied action.
    /// </summary>
    public void YesClick()
    {
        if (Data == null || IsPanelCleaning) return;

        Action handler = Data.Get<Action>("yesAction");
        if (handler != null)
            handler();
    }

    public void NoClick()
    {
        if (Data == null || IsPanelCleaning) return;

        Action handler = Data.Get<Action>("noAction");
        // The close sound plays only when a no action exists, which is also the only case in which
        // CreateControls shows the no button.
        if (handler != null)
        {
            SoundManager.Instance.PlaySoundByName("window_close");
            handler();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // Dignity alerts show the text as given; all other alerts wrap it in an NGUI color tag.
        InformationText = (Data.Get<int>("dignityId") > 0)
            ? Data.Get<string>("text")
            : string.Format("[DCA563]{0}[-]", Data.Get<string>("text"));
        InformationTextLocalPosition = new Vector3(0, 0, 100);

        YesButtonText = Data.Get<string>("yesText");

        // A no action both reveals the no button and shifts the yes button to (-125, -5, 0) to
        // make room. Without one, the no button is hidden and the yes button sits at the origin.
        Action actionHandler = Data.Get<Action>("noAction");
        if (actionHandler != null)
        {
            NoButtonVisible = true;
            NoButtonText = Data.Get<string>("noText");
            // When Data has no "noText" and Language.Common is loaded, the label falls back to
            // Language.Common.Bank.
            NoButtonText = (Data.Get<string>("noText") == null && Language.Common != null)
                ? Language.Common.Bank
                : Data.Get<string>("noText");
            YesButtonPosition = new Vector3(-125, -5, 0);
        }
        else
        {
            NoButtonVisible = false;
            YesButtonPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Runs the optional close action and then always closes the panel, unlike YesClick and
    /// NoClick, which never close it themselves.
    /// </summary>
    public void DefaultClick()
    {
        Action closeAction = Data.Get<Action>("closeAction");
        if (closeAction != null)
            closeAction();

        PanelManager.Back();
    }
}
