/*
 * Holds a timer block's shown values and refreshes them each frame. Every value is a pair: a
 * Property object that the prefab can bind to, and a plain property that reads or writes that
 * object's value. CreateControls sets the cancel and speed-up captions before the base builds the
 * controls. FrameUpdate runs the base frame work first and then calls UpdateProgressTime, but only
 * once the block is created and visible. The click methods and IsHelpAvailable are defaults that
 * subclasses override.
 */
using EZData;

/// <summary>
/// Base for the blocks that show a running timer (build, research, training, healing, craft): a
/// title, a description, the time left and a bar, with cancel, speed-up, free finish and alliance
/// help buttons. Subclasses fill the values in UpdateProgressTime, which runs every frame while the
/// block is shown.
/// </summary>
public abstract class ProgressBlock : BaseBlock
{
    /// <summary>
    /// The Property fields are readonly, so each getter below hands out the same object for the
    /// whole life of the block, and setters only change the value it holds.
    /// </summary>
    private readonly Property<string> _privateTitleProperty = new Property<string>();
    private readonly Property<string> _privateDescriptionProperty = new Property<string>();
    private readonly Property<string> _privateTimeLeftProperty = new Property<string>();
    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    /// <summary>
    /// Nothing in this class sets the free-boost and help flags; subclasses decide when those
    /// buttons are enabled.
    /// </summary>
    private readonly Property<bool> _privateFreeBoostEnabledProperty = new Property<bool>();
    private readonly Property<bool> _privateHelpEnabledProperty = new Property<bool>();
    private readonly Property<string> _privateCancelButtonTextProperty = new Property<string>();
    private readonly Property<string> _privateBoostButtonTextProperty = new Property<string>();

    /// <summary>
    /// The prefab path goes unchanged to BaseBlock, so each subclass names its own layout.
    /// </summary>
    protected ProgressBlock(string prefabPath)
        : base(prefabPath)
    {
    }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    /// <summary>
    /// Title and TitleProperty share one stored value, so code and bindings always see the same
    /// text; every pair below works the same way.
    /// </summary>
    public string Title { get { return TitleProperty.GetValue(); } set { TitleProperty.SetValue(value); } }

    public Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    public Property<string> TimeLeftProperty { get { return _privateTimeLeftProperty; } }
    public string TimeLeft { get { return TimeLeftProperty.GetValue(); } set { TimeLeftProperty.SetValue(value); } }

    public Property<float> ScrollValueProperty { get { return _privateScrollValueProperty; } }
    public float ScrollValue { get { return ScrollValueProperty.GetValue(); } set { ScrollValueProperty.SetValue(value); } }

    public Property<bool> FreeBoostEnabledProperty { get { return _privateFreeBoostEnabledProperty; } }
    public bool FreeBoostEnabled { get { return FreeBoostEnabledProperty.GetValue(); } set { FreeBoostEnabledProperty.SetValue(value); } }

    public Property<bool> HelpEnabledProperty { get { return _privateHelpEnabledProperty; } }
    public bool HelpEnabled { get { return HelpEnabledProperty.GetValue(); } set { HelpEnabledProperty.SetValue(value); } }

    public Property<string> CancelButtonTextProperty { get { return _privateCancelButtonTextProperty; } }
    public string CancelButtonText { get { return CancelButtonTextProperty.GetValue(); } set { CancelButtonTextProperty.SetValue(value); } }

    public Property<string> BoostButtonTextProperty { get { return _privateBoostButtonTextProperty; } }
    public string BoostButtonText { get { return BoostButtonTextProperty.GetValue(); } set { BoostButtonTextProperty.SetValue(value); } }

    /// <summary>
    /// The speed-up buttons, which the tutorial points at (TutorialHelper.FocusOnBoostButtonInProgressBlock).
    /// </summary>
    private readonly Property<UnityEngine.GameObject> _privateBoostGameObjectProperty = new Property<UnityEngine.GameObject>();
    private readonly Property<UnityEngine.GameObject> _privateFreeBoostGameObjectProperty = new Property<UnityEngine.GameObject>();

    public Property<UnityEngine.GameObject> BoostGameObjectProperty { get { return _privateBoostGameObjectProperty; } }
    public UnityEngine.GameObject BoostGameObject { get { return BoostGameObjectProperty.GetValue(); } set { BoostGameObjectProperty.SetValue(value); } }

    public Property<UnityEngine.GameObject> FreeBoostGameObjectProperty { get { return _privateFreeBoostGameObjectProperty; } }
    public UnityEngine.GameObject FreeBoostGameObject { get { return FreeBoostGameObjectProperty.GetValue(); } set { FreeBoostGameObjectProperty.SetValue(value); } }

    /// <summary>
    /// Whether alliance help may be asked for this timer; none by default.
    /// </summary>
    public virtual bool IsHelpAvailable
    {
        // Returns false here, and nothing in this class reads it; subclasses whose timers allow
        // help override it.
        get { return false; }
    }

    protected override void CreateControls()
    {
        // Set before base.CreateControls, so both captions are already in place when the controls
        // are built.
        CancelButtonText = Language.Common.Cancel;
        BoostButtonText = Language.Common.SpeedUp;

        base.CreateControls();
    }

    protected override void FrameUpdate()
    {
        // The base frame work runs even when the block is hidden or not yet created; only the
        // timer refresh below is skipped.
        base.FrameUpdate();

        // Before creation the bound controls do not exist yet, and a hidden block shows nothing.
        // In both cases the time text and the bar keep their last values until the block is
        // visible again.
        if (!IsCreated || !Visible)
        {
            return;
        }

        UpdateProgressTime();
    }

    /// <summary>
    /// Empty by default, so a subclass that does not override it shows values that never change.
    /// </summary>
    protected virtual void UpdateProgressTime()
    {
    }

    /// <summary>
    /// The click hooks do nothing here; a subclass overrides only those its buttons use.
    /// </summary>
    public virtual void CancelClick()
    {
    }

    public virtual void BoostClick()
    {
    }

    public virtual void FreeBoostClick()
    {
    }

    public virtual void HelpClick()
    {
    }
}
