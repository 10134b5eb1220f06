/*
 * Shows a one-line status for a world location, recomputed on every control update. The text
 * depends on who owns the location and on this city's marches at the point. Raw coordinates are
 * shown when there is no location data.
 */
using System;
using Data;
using EZData;

public class WorldLocationStatusBlock : DialogControl
{
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();

    public WorldLocationStatusBlock():base("World/LocationStatusBlock")
    {

    }


    public EZData.Property<string> TextProperty
    {
        get
        {
            return _privateTextProperty;
        }
    }

    public string Text
    {
        get
        {
            return TextProperty.GetValue();
        }

        set
        {
            TextProperty.SetValue(value);
        }
    }


    public override Point PreferableSize
    {
        get
        {
            return new Point(530, 64, 0);
        }
    }


    protected override void UpdateControls()
    {
        base.UpdateControls();

        UpdateData();
    }

    private void UpdateData()
    {
        var location = Data.WorldLocation;

        // Without location data only the coordinates can be shown.
        if (location.Data == null)
        {
            Text = "x: " + location.Point.X + " y: " + location.Point.Y;
            return;
        }

        // For cities the block is visible only for the player's own city, and the text is always
        // the ownership message.
        if (location.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.LOCATION_TYPE_CITY)
        {
            Visible = location.IsMyLocation;
            Text = Language.Locations_Dialog.ThisCityBelongsToYou;
        }
        else
        {
            // A march of this city returning from the point selects among the three forces
            // messages below.
            MarchData myMarch = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_BACK);

            if (myMarch != null)
            {
                // A returning march at the player's own resource still counts as forces in the
                // location.
                if (Core.Game.KingdomManager.IsMyResourceLocation(location, Data.CityId))
                {
                    Text = Language.Locations_Dialog.YourForcesAreInLocation;
                }
                else
                {
                    MarchData enemyMarch1 = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_THERE);
                    MarchData enemyMarch2 = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_BATTLE);

                    // A march heading there or in battle means attacking; otherwise the forces are
                    // leaving.
                    if (enemyMarch1 != null || enemyMarch2 != null)
                    {
                        Text = Language.Locations_Dialog.YourForcesAreAttackingLocation;
                    }
                    else
                    {
                        Text = Language.Locations_Dialog.YourForcesAreLeavingLocation;
                    }
                }
            }
            else
            {
                // Ownership is checked in order: no owner, the player, a clansman, then any other
                // player.
                if (location.Data.User == null)
                {
                    Text = Language.Locations_Dialog.LocationNotCaptured;
                }
                else if (location.IsMyLocation)
                {
                    Text = Language.Locations_Dialog.YourForcesAreInLocation;
                }
                else if (IsMyAllianceMember())
                {
                    Text = Language.Locations_Dialog.LocationCapturedByYourClansman;
                }
                else
                {
                    Text = Language.Locations_Dialog.LocationCapturedByAnotherPlayer;
                }
            }
        }
    }

    /// <summary>
    /// Reads the owner's alliance without a null check on the owner, so it is called only after
    /// UpdateData has ruled out a null owner.
    /// </summary>
    private bool IsMyAllianceMember()
    {
        bool isMyAllianceMember = false;

        var location = Data.WorldLocation;

        if (Core.Game.User.Alliance != null)
        {
            if (location.Data.User.Alliance == null)
            {
                isMyAllianceMember = false;
            }
            else
            {
                isMyAllianceMember = Core.Game.User.Alliance.Id == location.Data.User.Alliance.Id;
            } 
        }
        else
        {
            isMyAllianceMember = false;
        }

        return isMyAllianceMember; 
    }
}
