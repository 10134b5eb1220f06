using EZData;
using Braredex.Common.General;
using Braredex.Common.Time;
using Braredex.Vikings.Server.API.Json;

public class BookmarksPanel : CaptionPanel
{
    protected override void CreateControls() 
    {
        base.CreateControls();

        Caption = Language.Bookmarks_Dialog.Bookmarks;
        AddChild(new BookmarksContent(), -1);
    }
}
