/*
 * Builds the wonder popup from the location in the panel data, with the localized name at index 10
 * as caption. Bookmarks are allowed only inside the user's kingdom. Wonder info shows when the
 * wonder state is SELF, or when it is ALLIANCE_MEMBER or ALLIANCE and the location passes the
 * alliance-member check; otherwise the enemy buttons show. Any change of location clears and
 * rebuilds every child.
 */
using Data;
using static Language;

public class WorldWonderLocationDialog : CompactDialog
{
    DynamicControl _bg;

    public WorldWonderLocationDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _compactSize.X = 570;

        Data.WorldLocationData wl = Data.WorldLocation;

        AddCompactControl(AddChild(new LocationCaptionControl(Locations.Name[10].Value, Data.WorldLocation.IsMyKingdom)));

        _bg = AddChild(new WorldBackgroundControl());
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(21)));
        AddCompactControl(_bg.AddChild(new WonderStatusControl()));
        AddCompactControl(_bg.AddChild(new WonderCaptureStatusControl()));
        
        // Example: state ALLIANCE on a location that fails the alliance-member check shows the
        // enemy buttons.
        if (wl.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.SELF ||
            (DataHelper.IsAllianceMember(Data.WorldLocation) && 
            (wl.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.ALLIANCE_MEMBER || 
            wl.Data.WonderState == Braredex.Vikings.Server.API.Dictionary.WonderLocationState.ALLIANCE)))
        {
            AddCompactControl(_bg.AddChild(new WonderInfoControl()));
        }
        else
        {
            AddCompactControl(_bg.AddChild(new WorldEnemyUserButtonBlock()));
        }
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(15)));

        Data.WorldLocationChanged += WorldLocationChangedHandler;
    }

    bool BookmarksIsEnable()
    {
        Data.WorldLocationData worldLocation = Data.WorldLocation;
        if (worldLocation == null || worldLocation.Data == null)
            return true;

        return !worldLocation.IsMyLocation;
    }

    void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
    {
        LockUpdate(lockUpdate: true);
        CleanChilds();

        // The handler is detached before CreateControls attaches it again, so it stays attached
        // only once.
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }

        CreateControls();

        LockUpdate(lockUpdate: false);
    }

    public override void Clean()
    {
        base.Clean();
        // Detaches the same handler, so a cleaned dialog no longer rebuilds on location changes.
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
    }
}
