/*
 * Displays one saved bookmark as a row with a title, underlined coordinates, an icon and edit,
 * delete and go buttons, each bound through a property pair. CreateControls fills the bound values
 * from the bookmark data, and reads a forMail flag from the control's data. That flag switches the
 * go button between jumping to the map location and handing the point to the mail manager before
 * going back.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

#pragma warning disable 67, 1591

public class BookmarkItem : DynamicControl
{
    /// <summary>
    /// Bookmark this row shows; its Point, Description, Key and User feed the bound values and the
    /// button actions.
    /// </summary>
    private readonly Data.BookmarkData _data;
    /// <summary>
    /// Copy of the forMail flag, set in CreateControls and read by GoBtnClick.
    /// </summary>
    private bool _forMail;

    public BookmarkItem(Data.BookmarkData data) : base("BookmarksPanel/BookmarkItem")
    {
        _data = data;
    }

    public Property<string> TitleProperty { get { return _privateTitleProperty; } }
    private readonly Property<string> _privateTitleProperty = new Property<string>();

    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    public Property<string> PositionProperty { get { return _privatePositionProperty; } }
    private readonly Property<string> _privatePositionProperty = new Property<string>();

    public string Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }

    public Property<string> EditBtnTextProperty { get { return _privateEditBtnTextProperty; } }
    private readonly Property<string> _privateEditBtnTextProperty = new Property<string>();

    public string EditBtnText
    {
        get { return EditBtnTextProperty.GetValue(); }
        set { EditBtnTextProperty.SetValue(value); }
    }

    public Property<string> RemoveBtnTextProperty { get { return _privateRemoveBtnTextProperty; } }
    private readonly Property<string> _privateRemoveBtnTextProperty = new Property<string>();

    public string RemoveBtnText
    {
        get { return RemoveBtnTextProperty.GetValue(); }
        set { RemoveBtnTextProperty.SetValue(value); }
    }

    public Property<string> GoBtnTextProperty { get { return _privateGoBtnTextProperty; } }
    private readonly Property<string> _privateGoBtnTextProperty = new Property<string>();

    public string GoBtnText
    {
        get { return GoBtnTextProperty.GetValue(); }
        set { GoBtnTextProperty.SetValue(value); }
    }

    public Property<bool> ForMailProperty { get { return _privateForMailProperty; } }
    private readonly Property<bool> _privateForMailProperty = new Property<bool>();

    public bool ForMail
    {
        get { return ForMailProperty.GetValue(); }
        set { ForMailProperty.SetValue(value); }
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    /// <summary>
    /// Does nothing unless the bookmark has a user with a location; otherwise it opens the edit
    /// dialog for a location built from that user location's point.
    /// </summary>
    public void EditBtnClick()
    {
        if (_data.User == null || _data.User.Location == null)
        {
            return;
        }

        var location = new Data.WorldLocationData(_data.User.Location.Point, _data.User.Location, 0);
        PanelManager.ShowWorldLocationEditBookmarkDialog(location);
    }

    public void RemoveBtnClick()
    {
        PanelManager.ShowRemoveBookmark(_data.Key);
    }

    public void GoBtnClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        // In mail mode the point becomes the selected bookmark and PanelManager.Back returns to
        // the previous panel; otherwise the world map navigates to the point.
        if (!_forMail)
        {
            Core.Game.KingdomManager.NavigateToLocation(_data.Point, true);
        }
        else
        {
            Core.Game.MailManager.SelectBookmark(_data.Point);
            PanelManager.Back();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _forMail = Data.Get<bool>("forMail");
        ForMail = _forMail;
        Title = _data.Description;
        // Coordinates are wrapped in [u] markup, so a point (12, 40) becomes [u]x: 12, y: 40[/u].
        Position = string.Format("[u]x: {0}, y: {1}[/u]", _data.Point.X, _data.Point.Y);
        EditBtnText = Language.Common.Edit;
        RemoveBtnText = Language.Common.Delete;
        // The same button reads Add when picking for mail and GoTo otherwise.
        GoBtnText = _forMail ? Language.Common.Add : Language.Common.GoTo;
        UpdateIcon();
    }

    private void UpdateIcon()
    {
        SetImage(ImageProperty, DataHelper.GetLocationIconPath(_data));
    }
}
