/*
 * Shows the user's bookmarks filtered by a colour bitmask from a filters panel, or a warning
 * message when nothing is shown. Filter clicks and bookmark changes both rebuild the list through
 * UpdateBookmarks. It swaps between a scroll of BookmarkItem rows and a WarningMessageBlock,
 * creating and destroying each as needed.
 */
using Braredex.Vikings.Server.API.Dictionary;

#pragma warning disable 67, 1591

/// <summary>
/// Bookmark type ids; each id is a bit position in the filter mask, so TYPE_ALL is 1 and TYPE_BROWN
/// is 32.
/// </summary>
public class BookmarkTypes
{
    public const int TYPE_ALL = 0;
    public const int TYPE_RED = 1;
    public const int TYPE_GREEN = 2;
    public const int TYPE_PURPLE = 3;
    public const int TYPE_ORANGE = 4;
    public const int TYPE_BROWN = 5;
}

public class BookmarksContent : DynamicControl
{
    /// <summary>
    /// Bitmask last received from the filters panel; bit n set means type n is shown.
    /// </summary>
    private int _selectedFiltersMask;

    private BookmarksFiltersPanel _bookmarksFiltersPanel;
    private Scroll _scroll;
    private WarningMessageBlock _messageBlock;
    
    public BookmarksContent() : base("EmptyControlWithBackground")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    public override void Clean()
    {
        base.Clean();
        Core.Game.UserManager.BookmarkChanged -= BookmarkChangedHandler;

        // Guarded because the panel is only assigned in CreateControls.
        if (_bookmarksFiltersPanel != null)
            _bookmarksFiltersPanel.FilterClicked -= FilterClickHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        AddChild(new SpacingControl(0, 16));

        _bookmarksFiltersPanel = new BookmarksFiltersPanel();
        AddChild(_bookmarksFiltersPanel);

        AddChild(new VBorderSpacingControl(4));

        _scroll = AddChild<Scroll>();

        AddChild(new VBottomBorderSpacingControl(12));

        _bookmarksFiltersPanel.FilterClicked += FilterClickHandler;
        // Applies the panel's current mask straight away so the list is filled before any click.
        FilterClickHandler(_bookmarksFiltersPanel.result);

        Core.Game.UserManager.BookmarkChanged += BookmarkChangedHandler;
    }

    private void UpdateBookmarks()
    {
        if (Core.Game.User.Bookmarks.Values.Count > 0)
        {
            if (_messageBlock != null)
            {
                _messageBlock.Clean();
                _messageBlock = null;
            }
            
            // The scroll is destroyed when nothing matched, so it is recreated here when bookmarks
            // exist again.
            if (_scroll == null)
                _scroll = AddChild<Scroll>();

            _scroll.CleanChilds();
            _scroll.ResetPosition(new UnityEngine.Vector2());
            foreach (var pair in Core.Game.User.Bookmarks.Values)
            {
                // Example: mask 10 (red 2 plus purple 8) lets a type 3 bookmark through (10 & 8 is
                // 8) but hides type 2 (10 & 4 is 0); with bit 0 set, every type is shown.
                if ((_selectedFiltersMask & (1 << BookmarkTypes.TYPE_ALL)) > 0 || (_selectedFiltersMask & (1 << pair.Type)) > 0)
                    _scroll.AddChild(new BookmarkItem(pair));
            }

            _scroll.Update();
        }

        if (Core.Game.User.Bookmarks.Values.Count == 0 || _scroll == null || _scroll.ChildCount == 0)
        {
            if (_scroll != null)
            {
                _scroll.CleanChilds();
                _scroll.ResetPosition(new UnityEngine.Vector2());
                _scroll.Clean();
                _scroll = null;
            }

            if (_messageBlock != null)
            {
                _messageBlock.Clean();
                _messageBlock = null;
            }

            // Bookmarks that exist but all fail the filter get the no-match text; no bookmarks at
            // all get the none-made text.
            var message = Core.Game.User.Bookmarks.Values.Count > 0 ? Language.Bookmarks_Dialog.NoBookmarkMatchesParameters : Language.Bookmarks_Dialog.NoBookmarksAreMade;
            _messageBlock = new WarningMessageBlock(message);
            AddChild(_messageBlock);
            _messageBlock.IsFlexibleHeight = true;
        }

        // Lays out this control and its parent again, since children were added or removed.
        Update();
        Parent.Update();
    }

    private void FilterClickHandler(int selectedFiltersMask)
    {
        _selectedFiltersMask = selectedFiltersMask;
        UpdateBookmarks();
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    private void BookmarkChangedHandler(UpdateTypes type, System.Collections.Generic.List<int> v)
    {
        UpdateBookmarks();
    }
}
