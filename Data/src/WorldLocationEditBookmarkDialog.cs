/*
 * Builds the add-or-edit bookmark dialog for the point in the panel data. The caption shows the
 * edit text when a bookmark already exists at that point, and the add text otherwise. Its own
 * bookmark button is switched off, and the bookmark edit block sits on an alert background below
 * it.
 */
using Data;
using static Language;
using UnityEngine;

public class WorldLocationEditBookmarkDialog : CompactDialog
{
    public WorldLocationEditBookmarkDialog() : base(null)
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _compactSize.X = 570;

        BookmarkData bookmark = DataHelper.GetBookmark(Data.WorldLocationPoint);

        AddCompactControl(AddChild(new LocationCaptionControl(bookmark != null ? Bookmarks_Dialog.EditBookmark : Bookmarks_Dialog.ToAddBookmark, false)));

        DynamicControl bg = AddChild(new AlertBackgroundControl());
        AddCompactControl(bg.AddChild(new VBorderSpacingControl(11)));

        AddCompactControl(bg.AddChild(new LocationEditBookmarkBlock()));

        AddCompactControl(bg.AddChild(new VBottomBorderSpacingControl(12)));
    }
}
