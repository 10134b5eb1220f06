/*
 * Navigation header for a search by building type and level. It exposes titled fields for type,
 * level, search radius and result count as bindable strings. Its two handlers play a click sound
 * and open the type or level selection dialog with the same panel data. Titles are filled from
 * localized text when controls are created.
 */
using EZData;

public class SentinelNavigationInfoBlock : BaseBlock
{
    /// <summary>
    /// Panel data from the constructor, passed unchanged to both selection dialogs.
    /// </summary>
    private PanelData _data;
    public SentinelNavigationInfoBlock(PanelData data)
        : base("SentinelPanel/NavigationInfo")
    {
        _data = data;
    }

    /// <summary>
    /// Each field pairs a readonly Property&lt;string&gt; for binding with a plain accessor that
    /// reads and writes through it.
    /// </summary>
    private readonly Property<string> _privateTypeTitleTextProperty = new Property<string>();
    public Property<string> TypeTitleTextProperty { get { return _privateTypeTitleTextProperty; } }
    public string TypeTitleText { get { return TypeTitleTextProperty.GetValue(); } set { TypeTitleTextProperty.SetValue(value); } }
    private readonly Property<string> _privateLevelTitleTextProperty = new Property<string>();
    public Property<string> LevelTitleTextProperty { get { return _privateLevelTitleTextProperty; } }
    public string LevelTitleText { get { return LevelTitleTextProperty.GetValue(); } set { LevelTitleTextProperty.SetValue(value); } }
    private readonly Property<string> _privateTypeTextProperty = new Property<string>();
    public Property<string> TypeTextProperty { get { return _privateTypeTextProperty; } }
    public string TypeText { get { return TypeTextProperty.GetValue(); } set { TypeTextProperty.SetValue(value); } }
    private readonly Property<string> _privateLevelTextProperty = new Property<string>();
    public Property<string> LevelTextProperty { get { return _privateLevelTextProperty; } }
    public string LevelText { get { return LevelTextProperty.GetValue(); } set { LevelTextProperty.SetValue(value); } }
    private readonly Property<string> _privateRadiusTextProperty = new Property<string>();
    public Property<string> RadiusTextProperty { get { return _privateRadiusTextProperty; } }
    public string RadiusText { get { return RadiusTextProperty.GetValue(); } set { RadiusTextProperty.SetValue(value); } }
    private readonly Property<string> _privateRadiusTitleTextProperty = new Property<string>();
    public Property<string> RadiusTitleTextProperty { get { return _privateRadiusTitleTextProperty; } }
    public string RadiusTitleText { get { return RadiusTitleTextProperty.GetValue(); } set { RadiusTitleTextProperty.SetValue(value); } }
    private readonly Property<string> _privateResultTextProperty = new Property<string>();
    public Property<string> ResultTextProperty { get { return _privateResultTextProperty; } }
    public string ResultText { get { return ResultTextProperty.GetValue(); } set { ResultTextProperty.SetValue(value); } }
    private readonly Property<string> _privateResultTitleTextProperty = new Property<string>();
    public Property<string> ResultTitleTextProperty { get { return _privateResultTitleTextProperty; } }
    public string ResultTitleText { get { return ResultTitleTextProperty.GetValue(); } set { ResultTitleTextProperty.SetValue(value); } }

    /// <summary>
    /// Titles come from the WatchTower_Dialog strings, while radius and result start as "0".
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        TypeTitleText = Language.WatchTower_Dialog.BuildingType;
        LevelTitleText = Language.WatchTower_Dialog.BuildingLevel;
        RadiusTitleText = Language.WatchTower_Dialog.RadiusSearch;
        ResultTitleText = Language.WatchTower_Dialog.Found;

        RadiusText = "0";
        ResultText = "0";
    }
    # region Events Handlers

    /// <summary>
    /// Plays the click sound before opening SelectBuildingTypeDialog with this block's panel data
    /// and -1.
    /// </summary>
    public virtual void ChangeBuildingType()
    {
        SoundManager.Instance.PlaySoundByName("click_base", false);
        PanelManager.Instance.OpenPanel(typeof(SelectBuildingTypeDialog), _data,-1);
    }
    /// <summary>
    /// Same pattern as ChangeBuildingType, but it opens SelectBuildingLevelDialog.
    /// </summary>
    public virtual void ChangeLevelType()
    {
        SoundManager.Instance.PlaySoundByName("click_base",false);
        PanelManager.Instance.OpenPanel(typeof(SelectBuildingLevelDialog),_data,-1);

    }
    #endregion
}
