/*
 * Builds the popup for a world-map cell from the location held in the panel data, with one layout
 * for each case. The cases are an empty cell, the user's own location, a city, a resource
 * location, an empty-type location, and any other kind. The caption shows the forest text when the
 * kingdom grid marks the cell with type 2. After building, the dialog refreshes on march-queue
 * changes and rebuilds fully on WorldLocationChanged. Clean removes those handlers.
 */
using System.Collections.Generic;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using UnityEngine;

public class WorldLocationDialog : CompactDialog
{
    /// <summary>
    /// Set only in the resource branch, for resource locations the user doesn't own.
    /// </summary>
    WorldEnemyUserButtonBlock _worldUserButtonBlock;

    WorldUserInfoBlock _worldUserInfoBlock;

    /// <summary>
    /// Created only in the resource branch; UpdateControls hides it together with the user info
    /// block.
    /// </summary>
    VBorderSpacingControl _worldUserInfoBlockSpacing;

    WorldLocationMarchBlock _worldLocationMarchBlock;

    VBorderSpacingControl _worldLocationMarchBlockSpacing;

    /// <summary>
    /// Button block of the own-location or city layout, refreshed on updates and when a dignity
    /// arrives.
    /// </summary>
    DynamicControl _buttons;

    DynamicControl _bg;

    /// <summary>
    /// Set when the location was empty at build time, after which the dialog ignores location
    /// changes.
    /// </summary>
    bool _isEmptyLocation;

    public WorldLocationDialog() : base("EmptyDialogWithShading")
    {
    }

    /// <summary>
    /// Picks the wonder text block when the kingdom grid marks the cell with type 2, and the
    /// regular block otherwise, including when the kingdom has no skin.
    /// </summary>
    DynamicControl CreateLocationTextBlock()
    {
        Point loc = Data.WorldLocationPoint;
        KingdomHelper.KingdomInfo kingdom = Core.Game.KingdomManager.KingdomsById[loc.Z].GetSkin();
        if (kingdom != null && kingdom.cellType[loc.X, loc.Y] == 2)
        {
            return new WonderLocationTextBlock();
        }
        return new WorldLocationTextBlock();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Point loc = Data.WorldLocationPoint;
        KingdomHelper.KingdomInfo kingdom = Core.Game.KingdomManager.KingdomsById[loc.Z].GetSkin();
        _compactSize.X = 570;

        Data.WorldLocationData wl = Data.WorldLocation;

        // Bookmarks are on only inside the user's kingdom and not on the user's own location.
        // Example: a cell of type 2 in the user's kingdom, owned by someone else, gets the forest
        // caption with bookmarks on. A cell in another kingdom gets bookmarks off.
        AddCompactControl(AddChild(new LocationCaptionControl(kingdom != null && kingdom.cellType[loc.X, loc.Y] == 2 ? Locations_Dialog.MillennialForest : null, wl.IsMyKingdom && BookmarksIsEnable())));

        _bg = AddChild(new WorldBackgroundControl());
        AddCompactControl(_bg.AddChild(new VBorderSpacingControl(11)));

        // Tested before ownership and type, so an empty cell takes this layout whatever else
        // holds.
        if (DataHelper.IsEmptyLocation(wl))
        {
            _isEmptyLocation = true;
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
            AddCompactControl(_bg.AddChild(new WorldLocationCoordsBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));

            // Example: a target in kingdom 4 while the current city sits in kingdom 2 with castle
            // level 6 shows the move-kingdom message. At level 5, or in the same kingdom, the text
            // and description blocks show instead.
            bool showMoveKingdomMeaasge = wl.Point.Z != Core.Game.User.CurrentCity.KingdomId &&
                                          Core.Game.User.CurrentCity.Castle.Level > 5;
            if (showMoveKingdomMeaasge)
            {
                AddCompactControl(_bg.AddChild(new EmptyLocationMoveKingdom()));
            }
            else
            {
                AddCompactControl(_bg.AddChild(CreateLocationTextBlock()));
                AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
                AddCompactControl(_bg.AddChild(new WorldCityEmptyDescriptionBlock()));
            }

            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
        }
        else if (wl.IsMyLocation)
        {
            AddCompactControl(_bg.AddChild(new WorldCityLocationDescriptionBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(new WorldLocationStatusBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(_worldUserInfoBlock = new WorldUserInfoBlock()));
            _buttons = new EnterCityButtonBlock();
            AddCompactControl(_bg.AddChild(_buttons));
            AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(5)));
        }
        else if (wl.Data.Type == LocationType.CITY)
        {
            Data.BoostData defenceBoost;
            // When the city has no upstart protection boost, TryGetValue leaves defenceBoost null,
            // which leaves out the defence block.
            wl.Data.Boosts.TryGetValue(BoostType.UPSTARTPROTECTION, out defenceBoost);

            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
            AddCompactControl(_bg.AddChild(new WorldCityLocationDescriptionBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
            AddCompactControl(_bg.AddChild(_worldUserInfoBlock = new WorldUserInfoBlock()));
            if (defenceBoost != null)
            {
                AddCompactControl(_bg.AddChild(new VBorderSpacingControl(7)));
                AddCompactControl(_bg.AddChild(new WorldDefenceInfoBlock()));
            }

            _buttons = new WorldEnemyUserButtonBlock();
            AddCompactControl(_bg.AddChild(_buttons));
        }
        else if (DataHelper.IsResourceLocation(wl))
        {
            // Created up front and kept in fields so UpdateControls can keep each spacing's
            // visibility in step with its block.
            _worldUserInfoBlock = new WorldUserInfoBlock();
            _worldUserInfoBlockSpacing = new VBorderSpacingControl(6);

            _worldLocationMarchBlock = new WorldLocationMarchBlock();
            _worldLocationMarchBlockSpacing = new VBorderSpacingControl(6);

            AddCompactControl(_bg.AddChild(new WorldResourceLocationDescriptionBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(new WorldLocationStatusBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(_worldUserInfoBlock));
            AddCompactControl(_bg.AddChild(_worldUserInfoBlockSpacing));
            AddCompactControl(_bg.AddChild(new WorldLocationInfoBlock()));

            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(_worldLocationMarchBlock));
            AddCompactControl(_bg.AddChild(_worldLocationMarchBlockSpacing));

            AddCompactControl(_bg.AddChild(new WorldGrabButtonBlock()));
            // The clan-member text shows only when the current city has no march to this point and
            // DataHelper.IsAllianceMember holds for the location.
            Data.MarchData march = DataHelper.GetMarchByPoint(wl.Data.Point, Data.CityId);
            if (march == null && DataHelper.IsAllianceMember(Data.WorldLocation))
            {
                AddCompactControl(_bg.AddChild(new ClanMemberText()));
            }

            // This block goes to _worldUserButtonBlock, not _buttons, so UpdateControls doesn't
            // refresh it.
            if (!DataHelper.IsMyResourceLocation(wl))
            {
                _worldUserButtonBlock = new WorldEnemyUserButtonBlock();
                AddCompactControl(_bg.AddChild(_worldUserButtonBlock));
            }
        }
        else if (wl.Data.Type == LocationType.EMPTY)
        {
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(10)));
            AddCompactControl(_bg.AddChild(new WorldLocationCoordsBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));

            bool showMoveKingdomMeaasge = wl.Point.Z != Core.Game.User.CurrentCity.KingdomId &&
                                          Core.Game.User.CurrentCity.Castle.Level > 5;
            if (showMoveKingdomMeaasge)
            {
                AddCompactControl(_bg.AddChild(new EmptyLocationMoveKingdom()));
            }
            else
            {
                AddCompactControl(_bg.AddChild(CreateLocationTextBlock()));
                AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
                AddCompactControl(_bg.AddChild(new WorldCityEmptyDescriptionBlock()));
            }

            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
        }
        else
        {
            AddCompactControl(_bg.AddChild(new WorldResourceLocationDescriptionBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(new WorldLocationStatusBlock()));
            AddCompactControl(_bg.AddChild(new VBorderSpacingControl(6)));
            AddCompactControl(_bg.AddChild(new WorldMoveButtonBlock()));
        }

        AddCompactControl(_bg.AddChild(new VBottomBorderSpacingControl(12)));

        // Attached on every build; the change handler and Clean detach both, so the handlers don't
        // pile up over rebuilds.
        Core.Game.MarchManager.QueueChanged += MarchChangedHandler;
        Data.WorldLocationChanged += WorldLocationChangedHandler;
    }

    /// <summary>
    /// True when there is no location data yet; otherwise false only on the user's own location.
    /// </summary>
    bool BookmarksIsEnable()
    {
        Data.WorldLocationData worldLocation = Data.WorldLocation;
        if (worldLocation == null || worldLocation.Data == null)
            return true;

        return !worldLocation.IsMyLocation;
    }

    void WorldLocationChangedHandler(WorldLocationData prev, WorldLocationData next)
    {
        // An empty-cell dialog keeps its first layout.
        if (_isEmptyLocation)
            return;

        LockUpdate(lockUpdate: true);

        // Reads the previous location, since the dignity handler belongs to it.
        if (prev != null && prev.Data != null && prev.Data.Type == LocationType.CITY)
        {
            Core.Server.Alliance.AddAllDignities -= DignityAddHandler;
        }

        CleanChilds();
        // Both handlers are detached before CreateControls attaches them again, so each is
        // attached once per build.
        Core.Game.MarchManager.QueueChanged -= MarchChangedHandler;

        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }

        // Rebuilds from the location now in the panel data, which may pick a different layout.
        CreateControls();

        LockUpdate(lockUpdate: false);

    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        // Each spacing follows its block's visibility, so a hidden block leaves no gap.
        if (_worldUserInfoBlock != null && _worldUserInfoBlockSpacing != null)
        {
            _worldUserInfoBlockSpacing.Visible = _worldUserInfoBlock.Visible;
        }
        if (_worldLocationMarchBlock != null && _worldLocationMarchBlockSpacing != null)
        {
            _worldLocationMarchBlockSpacing.Visible = _worldLocationMarchBlock.Visible;
        }

        if(_worldUserInfoBlock != null)
        {
            _worldUserInfoBlock.Update();
        }

        if(_buttons != null)
        {
            _buttons.Update();
        }
    }

    public override void Clean()
    {
        if(Data != null && Data.WorldLocation != null && Data.WorldLocation.Data != null && Data.WorldLocation.Data.Type == LocationType.CITY)
        {
            Core.Server.Alliance.AddAllDignities -= DignityAddHandler;
        }
        base.Clean();
        Core.Game.MarchManager.QueueChanged -= MarchChangedHandler;
        if (Data != null)
        {
            Data.WorldLocationChanged -= WorldLocationChangedHandler;
        }
    }

    private void MarchChangedHandler(UpdateTypes type, int cityId, List<int> list)
    {
        // A change to any city's march queue refreshes the whole dialog.
        Update();
    }

    private void ShowDignity()
    {
        // The handler is attached before the request for the location's kingdom (Point.Z) is sent.
        Core.Server.Alliance.AddAllDignities += DignityAddHandler;
        Core.Server.Alliance.RequestAllDignities(Data.WorldLocation.Point.Z);
    }

    private void DignityAddHandler(DignityInfoEventData v)
    {
        // Detached at once, so one reply is handled per subscription.
        Core.Server.Alliance.AddAllDignities -= DignityAddHandler;

        foreach(DignityInfoData data in v.List)
        {
            // Skips entries with no user, entries for a user other than the location's owner, and
            // entries with no time left.
            if(data.User == null || Data.WorldLocation.Data.User.Id != data.User.Id || data.DignityLeftSeconds <= 0)
            {
                continue;
            }

            // Stores the first matching dignity in the panel data, refreshes the user info and
            // button blocks, then stops scanning.
            Data.Set("dignityId", data.DignityId);

            if (_worldUserInfoBlock != null)
            {
                _worldUserInfoBlock.Update();
            }

            if (_buttons != null)
            {
                _buttons.Update();
            }

            break;
        }
    }
}
