/*
 * Info block with a caption; for dignity-assignment mails it lists the dignity's boosts as
 * coloured percentage lines. The constructor takes a prefab name so subclasses can reuse this
 * logic with another layout, and it falls back to "InfoCaptionBlock" when the name is null or
 * empty.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class InfoCaptionSystemMailControl : InfoSystemMailControl
{
    private readonly Property<string> _privateCaptionProperty = new Property<string>();

    public InfoCaptionSystemMailControl(string prefabname)
        : base(String.IsNullOrEmpty(prefabname) ? "InfoCaptionBlock" : prefabname)
    {
    }

    public Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 380); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // For AssignDignity, one line per boost of the assigned dignity is appended to the Info
        // text left by the base class. Every other subtype gets the literal texts "!Caption!" and
        // "!Info!", which a subclass may overwrite after this call.
        if (System.SubType == SystemMailType.AssignDignity)
        {
            Caption = Language.MailMoreDetailed_Dialogs.ReputeProperties;
            foreach (var boost in Core.Game.Dictionary.Dignities[Mail.System.DignityId].Boosts)
            {
                Info = Info + FormatBoostValue(boost.Value) + "\n";
            }
        }
        else
        {
            Caption = "!Caption!";
            Info = "!Info!";
        }
    }

    /// <summary>
    /// Boost types in the list get a red minus prefix and all others a green plus. For example,
    /// TroopsSpeedMalus with value 10 yields "[8D0802]-10%[-]", which is inserted into that boost's
    /// description.
    /// </summary>
    private string FormatBoostValue(VipLevelBoostData boost)
    {
        List<BoostType> NegativeBoosts = new List<BoostType>()
        {
            BoostType.DiplomatyAttackMalusBoostType,
            BoostType.SpellAttackMalusBoostType,
            BoostType.SpellDefenceMalusBoostType,
            BoostType.SpellMalusBoostType,
            BoostType.DiplomatyDefenceMalusBoostType,
            BoostType.TroopsSpeedMalus,
            BoostType.TroopsLoadMalus,
            BoostType.TransitResearchMalus,
        };

        var prefix = NegativeBoosts.Contains(boost.BoostType)?"[8D0802]-":"[4d730f]+";

        // The description is looked up by the BoostType's integer value, so the localized list
        // must follow the enum order.
        return String.Format("[dca563]" + (string)Language.Boosts.BoostsDescription[(int)boost.BoostType] + "[-]", String.Format("{0}{1}%[-]",prefix, boost.BoostValue));
    }
}
