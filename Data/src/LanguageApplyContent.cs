/// <summary>
/// Body of LanguageApplyDialog: says that the game restarts to take the new language and applies
/// the code stored under "language", or goes back.
/// </summary>
public class LanguageApplyContent : DynamicControl
{
    /// <summary>
    /// Backing stores for the message and the two button captions.
    /// </summary>
    private readonly EZData.Property<string> _privateLabelProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateApplyCaptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCancelCaptionProperty = new EZData.Property<string>();

    public LanguageApplyContent()
        : base("Settings/LanguageApplyContent")
    {
    }

    public EZData.Property<string> LabelProperty
    {
        get { return _privateLabelProperty; }
    }

    public string Label
    {
        get { return LabelProperty.GetValue(); }
        set { LabelProperty.SetValue(value); }
    }

    public EZData.Property<string> ApplyCaptionProperty
    {
        get { return _privateApplyCaptionProperty; }
    }

    public string ApplyCaption
    {
        get { return ApplyCaptionProperty.GetValue(); }
        set { ApplyCaptionProperty.SetValue(value); }
    }

    public EZData.Property<string> CancelCaptionProperty
    {
        get { return _privateCancelCaptionProperty; }
    }

    public string CancelCaption
    {
        get { return CancelCaptionProperty.GetValue(); }
        set { CancelCaptionProperty.SetValue(value); }
    }

    /// <summary>
    /// Passes the language code stored under "language" in the panel data; the restart itself is
    /// left to LanguageInitializer.
    /// </summary>
    public void ClickApply()
    {
        LanguageInitializer.ChangeLanguage(Data.Get<string>("language"));
    }

    public void ClickCancel()
    {
        // Going back leaves the current language unchanged.
        PanelManager.Back();
    }

    protected override void CreateControls()
    {
        // The texts are set after the base controls are built, so the bound labels receive them.
        base.CreateControls();

        Label = Language.Settings_Dialog.SettingsToTakeEffectRestartApplication;
        ApplyCaption = Language.Common.Restart;
        CancelCaption = Language.Common.Cancel;
    }
}
