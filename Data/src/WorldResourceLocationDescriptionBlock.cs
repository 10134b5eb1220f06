/*
 * Description block for resource locations, sized 540 by 290. It fills the description and level
 * text from the location's type and level when the controls are created.
 */
using System;
using Data;
using EZData;

public class WorldResourceLocationDescriptionBlock : WorldLocationDescriptionBlock
{
    public WorldResourceLocationDescriptionBlock():base("World/LocationDescriptionBlock")
    {

    }

    public override Point PreferableSize
    {
        get
        {
            return new Point(540, 290, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        WorldLocationData location = Data.WorldLocation;

        // The localized description is indexed by the integer value of the location type.
        Description = Language.Locations.Description[(int)location.Data.Type].Value;
        Level = string.Format(Language.Locations_Dialog.Level, location.Data.Level);
    }
}
