/*
 * Shows one tutorial step. Each update copies the "text" and "btnCaption" entries of the panel
 * data into bindable description and button-caption properties, and hooks the "action" entry to
 * ContinueClicked. ContinueClick raises that event, so the stored action runs when the continue
 * button calls it.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class TutorialContent : DynamicControl
{
    private readonly EZData.Property<string> _privateContinueCaptionProperty = new EZData.Property<string>();

    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();

    /// <summary>
    /// Keeps the delegate added last, so the next update can remove exactly that one.
    /// </summary>
    private System.Action _continueAction;

    public TutorialContent() : base("Tutorial/TutorialDialogControl")
    {
    }

    public event System.Action ContinueClicked;

    public EZData.Property<string> ContinueCaptionProperty
    {
        get { return _privateContinueCaptionProperty; }
    }

    public string ContinueCaption
    {
        get { return ContinueCaptionProperty.GetValue(); }
        set { ContinueCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    /// <summary>
    /// With no subscriber the click does nothing.
    /// </summary>
    public virtual void ContinueClick()
    {
        if (ContinueClicked != null)
        {
            ContinueClicked();
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        DescriptionText = Data.Get<string>("text");
        ContinueCaption = Data.Get<string>("btnCaption");
        // The handler from the previous update is removed before the current one is added, so one click
        // calls the action once. A missing "action" entry adds null, which adds nothing.
        ContinueClicked -= _continueAction;
        _continueAction = Data.Get<System.Action>("action");
        ContinueClicked += _continueAction;
    }
}
