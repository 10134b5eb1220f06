/// <summary>
/// One language tile: it stores the language code and shows the display name and icon that
/// LanguageInitializer returns for that code, plus an active flag. ClickTile flips IsActive and
/// then raises OnClickEvent with the code. In AllianceLanguageSelectContent the handler then sets
/// IsActive on every tile from whether its code matches the selection, so the flip is overwritten
/// right away. The Language property exposes the raw code, while LanguageName holds the display
/// name. The tile reports a fixed 488x74 size.
/// </summary>
public class AllianceLanguageSelectItem : DynamicControl
{
    private readonly string _languageName;

    public delegate void OnClick(string languageName);
    public OnClick OnClickEvent;

    #region Properties
    private readonly EZData.Property<bool> _privateIsActiveProperty =
        new EZData.Property<bool>();
    public EZData.Property<bool> IsActiveProperty
    {
        get { return _privateIsActiveProperty; }
    }
    public bool IsActive
    {
        get { return IsActiveProperty.GetValue(); }
        set { IsActiveProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateLanguageNameProperty =
        new EZData.Property<string>();
    public EZData.Property<string> LanguageNameProperty
    {
        get { return _privateLanguageNameProperty; }
    }
    public string LanguageName
    {
        get { return LanguageNameProperty.GetValue(); }
        set { LanguageNameProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateSpriteIconProperty = new EZData.Property<string>();
    public EZData.Property<string> SpriteIconProperty { get { return _privateSpriteIconProperty; } }
    public string SpriteIcon
    {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }
    #endregion

    public AllianceLanguageSelectItem(string languageName, bool isActive = false) :
        base("AlliancePanel/AllianceLanguageSelectItem")
    {
        IsActive = isActive;

        SpriteIcon = LanguageInitializer.getLanguageIcons(languageName);
        _languageName = languageName;
        LanguageName = LanguageInitializer.getLanguageName(languageName);
    }
    public void ClickTile()
    {
        IsActive = !IsActive;
        OnClickEvent(_languageName);
    }

    public string Language { get { return _languageName; } }

    public override Point PreferableSize
    {
        get { return new Point(488, 74); }
    }
}
