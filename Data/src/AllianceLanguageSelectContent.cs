/*
 * Lets the user pick a clan language from a scrollable list of tiles and hands the choice to a
 * callback. CreateControls reads languageList and currentLanguage from Data, sets the texts and
 * builds one AllianceLanguageSelectItem per language, marking the current one active and scrolling
 * to it. Clicking a tile records it in _selectedLanguage and leaves only tiles with that code
 * active. AcceptButtonClick passes the selection, which starts as the current language, to the
 * callback and navigates back.
 */
using System;
using System.Collections.Generic;

class AllianceLanguageSelectContent : DynamicControl
{
    /// <summary>
    /// Callback that receives the chosen language code when the accept button is pressed; the
    /// dialog supplies it from its Data.
    /// </summary>
    private readonly Action<string> _selectLanguage;
    /// <summary>
    /// Starts equal to _currentLanguage, so accepting without clicking a tile reports the language
    /// already in use.
    /// </summary>
    private string _selectedLanguage;
    /// <summary>
    /// Tiles are kept here as well as in the scroll so OnClick can reset every tile's active flag.
    /// </summary>
    private List<AllianceLanguageSelectItem> _items;
    private string[] _listLanguages;
    private string _currentLanguage;
    private Scroll _scroll;

    #region Properties
    private readonly EZData.Property<bool> _privateIsLanguageSelectProperty =
        new EZData.Property<bool>();
    public EZData.Property<bool> IsLanguageSelectProperty
    {
        get { return _privateIsLanguageSelectProperty; }
    }
    public bool IsLanguageSelect
    {
        get { return IsLanguageSelectProperty.GetValue(); }
        set { IsLanguageSelectProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateChangeLanguageDescriptionProperty =
        new EZData.Property<string>();
    public EZData.Property<string> ChangeLanguageDescriptionProperty
    {
        get { return _privateChangeLanguageDescriptionProperty; }
    }
    public string ChangeLanguageDescription
    {
        get { return ChangeLanguageDescriptionProperty.GetValue(); }
        set { ChangeLanguageDescriptionProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateApplyButtonLabelProperty =
        new EZData.Property<string>();
    public EZData.Property<string> ApplyButtonLabelProperty
    {
        get { return _privateApplyButtonLabelProperty; }
    }
    public string ApplyButtonLabel
    {
        get { return ApplyButtonLabelProperty.GetValue(); }
        set { ApplyButtonLabelProperty.SetValue(value); }
    }

    private readonly EZData.Collection<AllianceLanguageSelectItem> _privateLanguageSelectItems =
        new EZData.Collection<AllianceLanguageSelectItem>(false);
    public EZData.Collection<AllianceLanguageSelectItem> LanguageSelectItems
    {
        get { return _privateLanguageSelectItems; }
    }

    private readonly EZData.Property<string> _privateTitleProperty = new EZData.Property<string>();
    public EZData.Property<string> TitleProperty { get { return _privateTitleProperty; } }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateAcceptButtonTextProperty =
        new EZData.Property<string>();
    public EZData.Property<string> AcceptButtonTextProperty
    {
        get { return _privateAcceptButtonTextProperty; }
    }
    public string AcceptButtonText
    {
        get { return AcceptButtonTextProperty.GetValue(); }
        set { AcceptButtonTextProperty.SetValue(value); }
    }
    #endregion

    public AllianceLanguageSelectContent(Action<string> selectLanguage) : base(
        "AlliancePanel/AllianceLanguageSelectPanel")
    {
        _selectLanguage = selectLanguage;
    }

    public void AcceptButtonClick()
    {
        // The callback runs before navigating back.
        _selectLanguage(_selectedLanguage);
        PanelManager.Back();
    }

    protected override UnityEngine.Transform ContentTransform
    {
        // Child content is looked up under SelectBlock/content of the instantiated prefab instead
        // of its root.
        get { return Instance.transform.Find("SelectBlock/content"); }
    }
    public override Point PreferableSize
    {
        get { return new Point(570, 638); }
    }
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = IsFlexibleHeight = true;
        IsLanguageSelect = false;
        
        _listLanguages = Data.Get<string[]>("languageList");
        _selectedLanguage = _currentLanguage = Data.Get<string>("currentLanguage");

        Title = Language.Alliance_PlayerNotIn_Dialog.ParameterClanLanguageAllowsYouFindOutMainLanguageOfClan;
        ChangeLanguageDescription = Language.Settings_Dialog.SettingsToTakeEffectRestartApplication;
        ApplyButtonLabel = Language.Common.Restart;
        AcceptButtonText = Language.Common.Apply;

        AddTiles();
    }

    private void AddTiles()
    {
        _scroll = AddChild<Scroll>();
        _items = new List<AllianceLanguageSelectItem>();
        int index = 0;
        for (int i = 0; i < _listLanguages.Length; i++)
        {
            // Matching is exact string equality with the current language; if no entry matches,
            // index stays 0 and the list scrolls to the first tile.
            bool isActive = _listLanguages[i] == _currentLanguage;
            var item = new AllianceLanguageSelectItem(_listLanguages[i], isActive);
            _items.Add(item);
            _scroll.AddChild(item);
            item.OnClickEvent += OnClick;
            if (isActive)
                index = i;
        }
        // The scroll is updated after all tiles are added and before ScrollToItem, so scrolling
        // works on the full list.
        _scroll.Update();
        _scroll.ScrollToItem(index);
    }

    private void OnClick(string language)
    {
        _selectedLanguage = language;
        // Every tile is set from equality with the selection, which replaces the toggle ClickTile
        // applied and leaves exactly the tiles with that code active.
        _items.ForEach(item => item.IsActive = item.Language == _selectedLanguage);
    }
}
