/*
 * Holds the dialog's texts and the chosen colour in EZData properties that the prefab binds to,
 * each with a plain accessor that reads or writes the value. CreateControls fills them from the
 * bookmark stored at Data.WorldLocationPoint or from defaults. The Select methods change only
 * SelectedType. SaveClick reads the current values back and sends either an update or an add
 * request, so nothing reaches the server before it.
 */
using Data;
using EZData;

/// <summary>
/// Bookmark editor for the panel's point: a colour (one of the BookmarkTypes colours) and a
/// comment. Saving updates the bookmark already at the point, or adds a new one named after the
/// location's owner, then closes the dialog.
/// </summary>
public class LocationEditBookmarkBlock : DialogControl
{
    private readonly Property<string> _privateDescriptionTextProperty = new Property<string>();

    private readonly Property<string> _privateColourLabelProperty = new Property<string>();

    private readonly Property<string> _privateCommentLabelProperty = new Property<string>();

    private readonly Property<string> _privateCommentInputProperty = new Property<string>();

    private readonly Property<string> _privateSaveButtonTextProperty = new Property<string>();

    /// <summary>
    /// Set by CreateControls and the five Select methods, and read by SaveClick, which sends it as
    /// it stands.
    /// </summary>
    private readonly Property<int> _privateSelectedTypeProperty = new Property<int>();

    public LocationEditBookmarkBlock() : base("BookmarksPanel/LocationEditBookmarkBlock")
    {
    }

    public Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    public Property<string> ColourLabelProperty
    {
        get { return _privateColourLabelProperty; }
    }

    public string ColourLabel
    {
        get { return ColourLabelProperty.GetValue(); }
        set { ColourLabelProperty.SetValue(value); }
    }

    public Property<string> CommentLabelProperty
    {
        get { return _privateCommentLabelProperty; }
    }

    public string CommentLabel
    {
        get { return CommentLabelProperty.GetValue(); }
        set { CommentLabelProperty.SetValue(value); }
    }

    public Property<string> CommentInputProperty
    {
        get { return _privateCommentInputProperty; }
    }

    public string CommentInput
    {
        get { return CommentInputProperty.GetValue(); }
        set { CommentInputProperty.SetValue(value); }
    }

    public Property<string> SaveButtonTextProperty
    {
        get { return _privateSaveButtonTextProperty; }
    }

    public string SaveButtonText
    {
        get { return SaveButtonTextProperty.GetValue(); }
        set { SaveButtonTextProperty.SetValue(value); }
    }

    /// <summary>
    /// The chosen colour as a BookmarkTypes value, from TYPE_RED to TYPE_BROWN.
    /// </summary>
    public Property<int> SelectedTypeProperty
    {
        get { return _privateSelectedTypeProperty; }
    }

    public int SelectedType
    {
        get { return SelectedTypeProperty.GetValue(); }
        set { SelectedTypeProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(570, 330, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // A null result means there is no bookmark at this point yet, which picks the add texts
        // and the defaults below.
        BookmarkData bookmark = DataHelper.GetBookmark(Data.WorldLocationPoint);

        ColourLabel = Language.Bookmarks_Dialog.ColourOfBookmark;
        CommentLabel = Language.Bookmarks_Dialog.YourCommentMax40;

        if (bookmark != null)
        {
            DescriptionText = Language.Bookmarks_Dialog.YouCanChangeCommentAndColour;
            SaveButtonText = Language.Bookmarks_Dialog.EditBookmark;
            // Edit mode starts from the stored colour and comment, so saving without changes keeps
            // them.
            SelectedType = bookmark.Type;
            CommentInput = bookmark.Description;
        }
        else
        {
            DescriptionText = Language.Bookmarks_Dialog.YouCanAddBookmarkAndComment;
            SaveButtonText = Language.Bookmarks_Dialog.AddBookmark;
            // A new bookmark starts red with an empty comment.
            SelectedType = BookmarkTypes.TYPE_RED;
            CommentInput = string.Empty;
        }
    }

    /// <summary>
    /// Each Select method only changes SelectedType; the choice is sent to the server only by
    /// SaveClick.
    /// </summary>
    public void SelectRed()
    {
        SelectedType = BookmarkTypes.TYPE_RED;
    }

    public void SelectGreen()
    {
        SelectedType = BookmarkTypes.TYPE_GREEN;
    }

    public void SelectPurple()
    {
        SelectedType = BookmarkTypes.TYPE_PURPLE;
    }

    public void SelectOrange()
    {
        SelectedType = BookmarkTypes.TYPE_ORANGE;
    }

    public void SelectBrown()
    {
        SelectedType = BookmarkTypes.TYPE_BROWN;
    }

    public void SaveClick()
    {
        // Ignores the click while a server command is pending or a panel is opening, so a repeated
        // click sends nothing.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening) return;

        Point point = Data.WorldLocationPoint;
        // Looks the bookmark up again instead of reusing what CreateControls saw, so the choice
        // between update and add matches the bookmarks held at save time.
        BookmarkData bookmark = DataHelper.GetBookmark(point);
        // A null input is sent as an empty comment.
        string comment = CommentInput ?? string.Empty;

        if (bookmark != null)
        {
            Core.Server.User.UpdateBookmark(bookmark.Key, SelectedType, comment);
        }
        else
        {
            WorldLocationData location = Data.WorldLocation;
            // The owner name falls back to an empty string when the location, its data or its user
            // is null.
            UserData owner = location != null && location.Data != null ? location.Data.User : null;
            Core.Server.User.AddBookmark(point, SelectedType, owner != null ? owner.Name : string.Empty, comment);
        }

        // Closes the dialog right after sending, without waiting for the server's reply.
        PanelManager.Back();
    }
}
