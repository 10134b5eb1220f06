/*
 * Displays one NewsItemData as a list row. CreateControls copies its title, converted by
 * Helper.LocalizedToNGUIString, its date and its image into bound properties. ItemClick reports
 * the row to listeners.
 */
using EZData;
using UnityEngine;

/// <summary>
/// Row of the news list with the title, date and picture of one news item.
/// </summary>
public class NewsItemBlock : DynamicControl
{
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    private readonly Property<string> _privateDateProperty = new Property<string>();

    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public event ParameterHandler<NewsItemBlock> Clicked;

    public NewsItemBlock(NewsItemData itemData) : base("News/ItemBlock")
    {
        ItemData = itemData;
    }

    /// <summary>
    /// Set once by the constructor; NewsList compares it by reference to find the row's position.
    /// </summary>
    public NewsItemData ItemData { get; private set; }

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
        Title = Helper.LocalizedToNGUIString(ItemData.Title);
        Date = ItemData.Date;
        SetImage(ImageProperty, ItemData.Image);
    }

    public void ItemClick()
    {
        // The click sound plays even when no one listens to Clicked.
        SoundManager.Instance.PlaySoundByName("click_base");
        // The block itself is passed, so a listener can read ItemData or hand the block to
        // NewsDetailsDialog.
        if (Clicked != null)
            Clicked(this);
    }
}
