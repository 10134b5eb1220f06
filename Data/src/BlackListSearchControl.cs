/// <summary>
/// Binds a search field built from the "BlackListPannel/SearchField" layout. Each of its three
/// values (button text, search text, visibility) is kept in its own EZData.Property, so the plain
/// getters and setters only read and write the bound property. CreateControls runs the base setup
/// and then sets the button label to the localized search text. SearchClick passes the click on to
/// any handlers of OnSearch.
/// </summary>
public class BlackListSearchControl : DynamicControl
{
    #region Fields
    /// <summary>
    /// Height used by PreferableSize; the width there is the fixed 740.
    /// </summary>
    private const int ControlHeight = 76;

    private readonly EZData.Property<string> _privateSearchButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateSearchTextProperty = new EZData.Property<string>();

    private readonly EZData.Property<bool> _privateIsVisibleProperty = new EZData.Property<bool>();

    public BlackListSearchControl()
        : base("BlackListPannel/SearchField")
    {
    }

    #endregion

    #region Events

    public event EmptyHandler OnSearch;

    #endregion

    #region Properties

    public EZData.Property<string> SearchButtonTextProperty
    {
        get { return _privateSearchButtonTextProperty; }
    }

    public string SearchButtonText
    {
        get { return SearchButtonTextProperty.GetValue(); }
        set { SearchButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> SearchTextProperty
    {
        get { return _privateSearchTextProperty; }
    }

    public string SearchText
    {
        get { return SearchTextProperty.GetValue(); }
        set { SearchTextProperty.SetValue(value); }
    }

    public EZData.Property<bool> IsVisibleProperty
    {
        get { return _privateIsVisibleProperty; }
    }

    public bool IsVisible
    {
        get { return IsVisibleProperty.GetValue(); }
        set { IsVisibleProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(740, ControlHeight); }
    }

    #endregion

    #region Public methods

    protected override void CreateControls()
    {
        base.CreateControls();

        // Assigned on every CreateControls, so any label set earlier is replaced by the localized
        // text.
        SearchButtonText = Language.Common.Search;
    }

    public void SearchClick()
    {
        // With no subscribers the click is ignored instead of throwing on a null delegate.
        if (OnSearch != null)
        {
            OnSearch();
        }
    }

    #endregion
}
