/*
 * Fills the connection-error block from its Data: description text, optional error code, optional
 * additional message and the restart button caption. It exposes the Support and Restart clicks as
 * events for the owning dialog. UpdateControls uses localized strings when Language.Message is
 * loaded and fixed English text when it is null. The code line moves up when an additional message
 * is shown.
 */
using UnityEngine;

public class ConnectionErrorContent : DynamicControl
{
    public ConnectionErrorContent() : base("ErrorDialog/ConnectionErrorControl")
    {
    }

    /// <summary>
    /// Raised by SupportClick and RestartClick; with no subscriber, the clicks do nothing.
    /// </summary>
    public event EmptyHandler SupportClicked;
    public event EmptyHandler RestartClicked;

    private readonly EZData.Property<string> _privateSupportCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> SupportCaptionProperty
    {
        get { return _privateSupportCaptionProperty; }
    }

    public string SupportCaption
    {
        get { return SupportCaptionProperty.GetValue(); }
        set { SupportCaptionProperty.SetValue(value); }
    }
    
    private readonly EZData.Property<string> _privateRestartCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> RestartCaptionProperty
    {
        get { return _privateRestartCaptionProperty; }
    }

    public string RestartCaption
    {
        get { return RestartCaptionProperty.GetValue(); }
        set { RestartCaptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateErrorCodeTextProperty = new EZData.Property<string>();

    public EZData.Property<string> ErrorCodeTextProperty
    {
        get { return _privateErrorCodeTextProperty; }
    }

    public string ErrorCodeText
    {
        get { return ErrorCodeTextProperty.GetValue(); }
        set { ErrorCodeTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateErrorMessageTextProperty = new EZData.Property<string>();

    /// <summary>
    /// ErrorCodeMessageProperty backs ErrorMessageText, which holds the additional message, not the
    /// code.
    /// </summary>
    public EZData.Property<string> ErrorCodeMessageProperty
    {
        get { return _privateErrorMessageTextProperty; }
    }

    public string ErrorMessageText
    {
        get { return ErrorCodeMessageProperty.GetValue(); }
        set { ErrorCodeMessageProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateErrorDescriptionTextProperty = new EZData.Property<string>();

    public EZData.Property<string> ErrorDescriptionTextProperty
    {
        get { return _privateErrorDescriptionTextProperty; }
    }

    public string ErrorDescriptionText
    {
        get { return ErrorDescriptionTextProperty.GetValue(); }
        set { ErrorDescriptionTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateErrorCodeVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ErrorCodeVisibleProperty
    {
        get { return _privateErrorCodeVisibleProperty; }
    }

    public bool ErrorCodeVisible
    {
        get { return ErrorCodeVisibleProperty.GetValue(); }
        set { ErrorCodeVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateErrorMessageVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ErrorMessageVisibleProperty
    {
        get { return _privateErrorMessageVisibleProperty; }
    }

    public bool ErrorMessageVisible
    {
        get { return ErrorMessageVisibleProperty.GetValue(); }
        set { ErrorMessageVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Local position of the error code text, set in UpdateControls according to whether the
    /// message row is visible.
    /// </summary>
    private readonly EZData.Property<Vector3> _privatePositionCodeProperty = new EZData.Property<Vector3>();

    public EZData.Property<Vector3> PositionCodeProperty
    {
        get { return _privatePositionCodeProperty; }
    }

    public Vector3 PositionCode
    {
        get { return PositionCodeProperty.GetValue(); }
        set { PositionCodeProperty.SetValue(value); }
    }

    /// <summary>
    /// The base version only raises SupportClicked when something is subscribed; being virtual, it
    /// can be replaced in a subclass.
    /// </summary>
    public virtual void SupportClick()
    {
        if (SupportClicked != null)
        {
            SupportClicked();            
        }
    }

    public virtual void RestartClick()
    {
        if (RestartClicked != null)
        {
            RestartClicked();    
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        ErrorDescriptionText = Data.Get<string>("text");

        string errorCode = Data.Get<string>("errorCode");
        // The code row is hidden when "errorCode" is null or empty.
        ErrorCodeVisible = !string.IsNullOrEmpty(errorCode);

        string errorMessage = Data.Get<string>("additionalMessage");
        // Newlines in the additional message become spaces, so it is shown as one run of text; an
        // empty result hides the message row.
        errorMessage = errorMessage.Replace('\n', ' ');
        ErrorMessageVisible = !string.IsNullOrEmpty(errorMessage);

        // With a message the code sits at y -47, without one at y -75, which is 28 units lower.
        PositionCode = ErrorMessageVisible ? new Vector3(0.0f, -47.0f) : new Vector3(0.0f, -75.0f);

        if (Language.Message != null)
        {
            if (!string.IsNullOrEmpty(errorCode))
            {
                // The code is inserted into the localized CodeOfError format; when there is no
                // code, ErrorCodeText is left as it was.
                ErrorCodeText = string.Format(Language.Message.CodeOfError, errorCode);
            }

            SupportCaption = Language.Common.Support;
            ErrorMessageText = errorMessage;
            
            string buttonText = Data.Get<string>("buttonText");
            // A non-empty "buttonText" in Data overrides the default Restart caption, and the same
            // rule applies in the fallback branch.
            RestartCaption = !string.IsNullOrEmpty(buttonText) ? buttonText : Language.Common.Restart;
        }
        else
        {
            // Without localization the raw code is shown with no surrounding format, even when it
            // is empty.
            ErrorCodeText = errorCode;
            SupportCaption = "Support";
            ErrorMessageText = errorMessage;
            
            string buttonText = Data.Get<string>("buttonText");
            RestartCaption = !string.IsNullOrEmpty(buttonText) ? buttonText : "Restart";
        }
    }
}
