/// <summary>
/// Body of LanguageListDialog: a tile for each known language with the current one highlighted.
/// Picking another language asks for confirmation in LanguageApplyDialog, which gets the code
/// under "language".
/// </summary>
public class LanguageListContent : DynamicControl
{
    private Scroll _scroll;

    public LanguageListContent()
        : base("EmptyControlWithBackground")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 638); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        AddChild(new VBorderSpacingControl(11));
        _scroll = AddChild<Scroll>();
        _scroll.IsFlexibleHeight = true;
        AddChild(new VBottomBorderSpacingControl(25));

        foreach (var language in LanguageInitializer.knownLanguages)
        {
            var item = new AllianceLanguageSelectItem(language, language == LanguageInitializer.currentLang);
            item.OnClickEvent += ItemClickHandler;
            _scroll.AddChild(item);
        }
    }

    private void ItemClickHandler(string language)
    {
        // The tile toggles its own highlight; the current language stays the highlighted one until
        // the change is applied.
        foreach (var item in _scroll.GetChilds<AllianceLanguageSelectItem>())
        {
            item.IsActive = item.Language == LanguageInitializer.currentLang;
        }

        if (language == LanguageInitializer.currentLang)
        {
            return;
        }

        var data = new PanelData();
        data.Set("language", language);
        PanelManager.Instance.OpenPanel(typeof(LanguageApplyDialog), data);
    }
}
