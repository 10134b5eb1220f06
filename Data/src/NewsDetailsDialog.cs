/*
 * Shows the NewsItemData taken from the block it is built with, filling bound title, date, content
 * and image properties in CreateControls. Its ReportMailNavigationBlock is made in the constructor
 * and added as a child in CreateControls. The dialog subscribes to the block's three clicks there
 * and unsubscribes in Clean. Each handler passes the shown item on through its own public event,
 * so the owner can move to a neighbour or remove it.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Full text of one news item with previous, next and remove buttons; each button raises its
/// event with the shown item.
/// </summary>
public class NewsDetailsDialog : DynamicControl
{
    private readonly NewsItemData _itemData;

    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateDateProperty = new Property<string>();

    private readonly Property<string> _privateContentProperty = new Property<string>();

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public event ParameterHandler<NewsItemData> NextButtonClicked;

    public event ParameterHandler<NewsItemData> PrevButtonClicked;

    public event ParameterHandler<NewsItemData> RemoveButtonClicked;

    public NewsDetailsDialog(NewsItemBlock item) : base("News/DetailsDialog")
    {
        // Only the block's data is kept; the events report this item, not the block.
        _itemData = item.ItemData;
        Navigation = new ReportMailNavigationBlock();
        // Both arrows start enabled; a caller that finds no neighbour has to disable them itself
        // before the dialog is shown.
        Navigation.IsPrevEnabled = true;
        Navigation.IsNextEnabled = true;
    }

    /// <summary>
    /// Made with the dialog, so the caller can disable its buttons before the dialog is shown.
    /// </summary>
    public ReportMailNavigationBlock Navigation { get; private set; }

    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> DateProperty
    {
        get { return _privateDateProperty; }
    }

    public string Date
    {
        get { return DateProperty.GetValue(); }
        set { DateProperty.SetValue(value); }
    }

    public Property<string> ContentProperty
    {
        get { return _privateContentProperty; }
    }

    public string Content
    {
        get { return ContentProperty.GetValue(); }
        set { ContentProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Title and content go through Helper.LocalizedToNGUIString; the date is shown as stored.
        Title = Helper.LocalizedToNGUIString(_itemData.Title);
        Date = _itemData.Date;
        Content = Helper.LocalizedToNGUIString(_itemData.Content);
        SetImage(ImageProperty, _itemData.Image);
        AddChild(Navigation);
        Navigation.PrevClicked += PrevClickedHandler;
        Navigation.NextClicked += NextClickedHandler;
        Navigation.RemoveClicked += RemoveClickedHandler;
    }

    public override void Clean()
    {
        // Unsubscribing before base.Clean stops later clicks on the navigation block from reaching
        // this dialog.
        Navigation.PrevClicked -= PrevClickedHandler;
        Navigation.NextClicked -= NextClickedHandler;
        Navigation.RemoveClicked -= RemoveClickedHandler;
        base.Clean();
    }

    private void PrevClickedHandler()
    {
        // With no subscriber the click does nothing; the next and remove handlers work the same
        // way.
        if (PrevButtonClicked != null)
            PrevButtonClicked(_itemData);
    }

    private void NextClickedHandler()
    {
        if (NextButtonClicked != null)
            NextButtonClicked(_itemData);
    }

    private void RemoveClickedHandler()
    {
        if (RemoveButtonClicked != null)
            RemoveButtonClicked(_itemData);
    }
}
