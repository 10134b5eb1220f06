/*
 * Sets up a captioned panel titled with the bookmarks dialog text, holding one BookmarksContent
 * child.
 */
using EZData;

public class BookmarksPanel : CaptionPanel
{
    protected override void CreateControls() 
    {
        base.CreateControls();

        Caption = Language.Bookmarks_Dialog.Bookmarks;
        AddChild(new BookmarksContent(), -1);
    }
}
