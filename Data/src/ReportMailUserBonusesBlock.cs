/*
 * Battle-report block listing a party's bonuses, built from the UserBonuses layout with flexible
 * width and the Bonuses caption. Its preferred height is the measured content height plus 70, e.g.
 * 130 for 60 of content.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;
using DictionaryInfo;

public class ReportMailUserBonusesBlock : ReportMailBattlePartyBlock
{
    public ReportMailUserBonusesBlock(bool attacker)
        : base(attacker, "UserBonuses")
    {
    }

    protected override Transform ContentTransform
    {
        get
        {
            return Instance.transform.Find("content");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(Mathf.RoundToInt(0), Mathf.RoundToInt(bounds.size.y) + 70, 0);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleWidth = true;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Bonuses;
    }

}
