/*
 * Sets the caption text of a location dialog from the location held in the panel data, and opens
 * the bookmark editor for that point on click. The text depends on the kind of location. An
 * empty-type location shows the override text or the name at index 2. A wonder shows the override
 * alone, a resource location its localized type name, and any other location its own name. With no
 * location data, a cell of type 0 in the kingdom grid also switches bookmarks off.
 */
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class LocationCaptionControl : DialogCaptionControl
{
    private readonly string _text;

    private readonly EZData.Property<bool> _privateBookmarkIsEnableProperty = new EZData.Property<bool>();

    public LocationCaptionControl(string text = null, bool bookmarksIsEnable = true) : base(null, "LocationCaption", 570)
    {
        _text = text;
        BookmarkIsEnable = bookmarksIsEnable;
    }

    public EZData.Property<bool> BookmarkIsEnableProperty
    {
        get { return _privateBookmarkIsEnableProperty; }
    }

    public bool BookmarkIsEnable
    {
        get { return BookmarkIsEnableProperty.GetValue(); }
        set { BookmarkIsEnableProperty.SetValue(value); }
    }

    public void BookmarkClick()
    {
        Point loc = Data.WorldLocationPoint;
        PanelManager.ShowWorldLocationEditBookmarkDialog(Data.WorldLocation, false, loc);
    }

    protected override void UpdateControls()
    {
        Data.WorldLocationData wl = Data.WorldLocation;
        if (!DataHelper.IsEmptyLocation(wl))
        {
            if (wl.Data.Type == LocationType.EMPTY)
            {
                Text = _text ?? Language.Locations.Name[2].Value;
            }
            else if (wl.Data.Type == LocationType.WONDER)
            {
                // No fallback is used here, so a null override leaves Text null.
                Text = _text;
            }
            else
            {
                Text = DataHelper.IsResourceLocation(wl) ? Language.Locations.Name[(int) wl.Data.Type].Value : wl.Data.Name;
            }
        }
        else if (KingdomHelper.GetKingdom(Data.WorldLocationPoint.Z).cellType[Data.WorldLocationPoint.X, Data.WorldLocationPoint.Y] == 0)
        {
            BookmarkIsEnable = false;
            Text = Language.Locations.Name[2].Value;
        }
        else
        {
            Text = _text ?? Language.Locations.Name[2].Value;
        }

        // Text is chosen before the base update runs.
        base.UpdateControls();
    }
}
