/*
 * Fills the inherited user-info fields (avatar, name, power, alliance and dignity) from the owner
 * of the shown location. The whole block is hidden when the location has no owner.
 */
using System;
using EZData;
using Data;
using UnityEngine;

public class WorldMyInfoBlock : WorldUserInfoBlock
{
    public WorldMyInfoBlock()
    {

    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        var location = Data.WorldLocation;

        // Both a missing location and a missing owner end the update early; the second case also
        // hides the block.
        if (location == null) return;

        Visible = location.Data.User != null;

        if (!Visible) return;

        // An empty photo loads the default avatar, a value containing "http" is loaded through
        // Helper.GetUserFBAvatar into ImageProperty, and anything else is treated as a Resources
        // path.
        if (location.Data.User.Photo == string.Empty)
        {
            Image = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
        }
        else if (location.Data.User.Photo.IndexOf("http") >= 0)
        {
            Helper.GetUserFBAvatar(location.Data.User.Photo, ImageProperty);

        }
        else
        {
            Image = Resources.Load<Texture2D>(location.Data.User.Photo);
        }
        
        Name = DataHelper.GetUserName(location.Data.User);
        // The caption and value use separate color tags, and the power total is formatted with a
        // comma thousands separator.
        Power = string.Format("[dca563]" + Language.Locations_Dialog.Power + "[-] [FFe49c]{0}[-]", Helper.FormatNumberWithSeparator(location.Data.User.PowerTotal, 0, ","));
        // When the owner's alliance name is empty, the localized "missing" text is shown instead.
        Alliance = string.Format("[dca563]" + Language.Bookmarks_Dialog.Alliance + ": [-] [FFe49c]{0}[-]", GetLocationAlliance().Name != string.Empty ? GetLocationAlliance().Name : Language.Locations_Dialog.IsMissing);

        DignityIconVisible = HasDignity;

        // DignityId indexes both the localized title list and the dignity dictionary's images;
        // without a dignity, all three fields are cleared.
        if (HasDignity)
        {
            DignityCaption = Language.Locations_Dialog.Title;
            DignityName = string.Format("[u]{0}[-]", Language.PlaceOfPower_Title_Dialog.Titles_Name[Data.WorldLocation.Data.DignityId].Value);
            SetImage(DignityImageProperty, Core.Game.Dictionary.Dignities[Data.WorldLocation.Data.DignityId].Image);
        }
        else
        {
            DignityCaption = string.Empty;
            DignityName = string.Empty;
            DignityImage = null;
        }

        GetLocationAlliance();
    }
}
