/*
 * Shows a single button for a world location that either cancels this city's march at the point or
 * starts an assault march to capture it. UpdateControls uses the same per-direction march lookups
 * to choose between Cancel, Capture and Withdraw labels, or to hide the button.
 */
using Data;
using EZData;

public class WorldGrabButtonBlock : OneButtonBlock
{
    public WorldGrabButtonBlock():base(string.Empty)
    {
        
    }

    public override void ButtonClick()
    {
        if (PanelManager.Instance.IsPanelOpening) return;

        WorldLocationData location = Data.WorldLocation;

        // With a march staying at or heading to the point, one march is cancelled, checked in the
        // order heading there, staying, returning, and the click ends.
        if (IsMarchAtPoint())
        {
            MarchData marchData;
            MarchData marchData2;
            MarchData marchData3;
            marchData = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_THERE);
            if (marchData != null)
            {
                MarchManager.CancelMarch(marchData);
                return;
            }
            else
            {
                marchData2 = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_STAY);
                if (marchData2 != null)
                {
                    MarchManager.CancelMarch(marchData2);
                    return;
                }
                marchData3 = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_BACK);
                MarchManager.CancelMarch(marchData3);
                return;
            }
        }

        // The second argument is true only when the location is not the player's, and an assault
        // panel opens only in that case.
        if (!MarchManager.CanSendMarch(Data.CityId, !location.IsMyLocation, false)) return;

        if (!location.IsMyLocation)
        {
            PanelManager.ShowWorldSendUnitsPanel(location, Braredex.Vikings.Server.API.MarchType.MARCH_TYPE_ASSAULT);
        }
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        var location = Data.WorldLocation;

        // Outside the player's kingdom the button is hidden, though its text is still set.
        if (!location.IsMyKingdom)
        {
            Text = Language.Common.Capture;
            ButtonVisible = false;
        }
        else
        {
            // Looks up this city's march that is returning from the point.
            MarchData enemyMarch = DataHelper.GetMarchByPoint(location.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_BACK);

            // A returning march alone yields Capture unless the location is owned by a player, in
            // which case the whole block is hidden.
            if (enemyMarch != null || IsMarchAtPoint())
            {
                if (IsMarchAtPoint())
                {
                    Text = Language.Common.Cancel;
                }
                else if (DataHelper.IsAnyPlayerOwnLocation(location))
                {
                    Visible = false;
                }
                else
                {
                    Text = Language.Common.Capture;
                } 
            }
            else
            {
                // Without any march, the block shows only for the player's own location (Withdraw)
                // or an unowned one (Capture).
                Visible = location.IsMyLocation || !DataHelper.IsAnyPlayerOwnLocation(location);

                if (!Visible) return;

                Text = location.IsMyLocation ? Language.Common.Withdraw : Language.Common.Capture;
            }
        }
    }

    /// <summary>
    /// True when this city has a march staying at or heading to the point; returning marches do not
    /// count.
    /// </summary>
    private bool IsMarchAtPoint()
    {
        var loaction = Data.WorldLocation;
        MarchData enemyMarch = DataHelper.GetMarchByPoint(loaction.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_STAY);
        MarchData myMarch = DataHelper.GetMarchByPoint(loaction.Data.Point, Data.CityId, Braredex.Vikings.Server.API.MarchDirection.MARCH_DIRECTION_THERE);
        return (enemyMarch != null || myMarch != null);
    }

}
