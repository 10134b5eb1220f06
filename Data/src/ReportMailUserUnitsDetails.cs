/*
 * Lists one battle side's units in a report, largest first, one row each with its losses. For each
 * unit, AllianceBattleMail or SimpleBattleMail decides from the battle type, result and side
 * whether the row shows name and total or question marks; losses always show. A side with no units
 * shows the NoForces message instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReportMailUserUnitsDetails : ReportMailBattlePartyBlock
{
    /// <summary>
    /// Kept from the constructor and copied into the bound Victory property in CreateControls.
    /// </summary>
    private bool _victory;

    public ReportMailUserUnitsDetails( bool attacker, bool victory ) : base( attacker, "UserUnitsDetails" )
    {
        _victory = victory;
    }

    protected override Transform ContentTransform { get { return Instance.transform.Find( "content" ); } }

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds( ContentTransform );
            // Width is 0 when flexible, otherwise the rounded content width. Height is the content
            // height plus 70, or a fixed 90 with no units; for example, content 120.6 high gives
            // 121 + 70 = 191.
            return new Point( Mathf.RoundToInt( IsFlexibleWidth ? 0.0f : bounds.size.x ), Party.Units.List.Count > 0 ? Mathf.RoundToInt( bounds.size.y ) + 70 : 90 );
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Victory = _victory;
        ActionText = Language.ReportsMoreDetailed_Dialogs.Losses;

        var list = Party.Units.List;
        if ( list.Count > 0 )
        {
            // Sorts the party's list in place, largest Total first; for example, totals 5, 20, 10
            // become 20, 10, 5.
            list.Sort( ( it1, it2 ) => it2.Total - it1.Total );

            foreach ( var unit in list )
            {
                if ( Battle != null )
                {
                    // On the non-attacker side of a SpyEvent or DefenseEspionage battle, only Spy
                    // units get a row; other units are skipped entirely.
                    if ( !_attacker )
                    {
                        if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyEvent || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenseEspionage )
                        {
                            if ( unit.Unit.Type != Braredex.Vikings.Server.API.Dictionary.UnitType.Spy )
                            {
                                continue;
                            }
                        }
                    }
                }

                // A null unit makes the item show "?" for name and count, while the loss figure
                // still appears.
                Data.UnitData inner = null;
                if ( Mail.IsAlliance )
                {
                    if ( AllianceBattleMail() )
                    {
                        inner = unit;
                    }
                }
                else
                {
                    if ( SimpleBattleMail() )
                    {
                        inner = unit;
                    }
                }

                AddChild( new ReportMailUserUnitsDetailsItem( inner, unit.Lost ) );
            }
        }
        else
        {
            Message = Language.ReportsMoreDetailed_Dialogs.NoForces;
        }
    }

    /// <summary>
    /// Returns false, hiding the figures, only when the result is not Victory and one rule matches.
    /// The rules are: the non-attacker side in SpyEvent or AttackUser; the attacker side in
    /// PillageCapital for the listed alliance message types; the attacker side in DefenseUser or
    /// DefenseEspionage. With no Battle it returns true.
    /// </summary>
    private bool AllianceBattleMail()
    {
        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyEvent || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackUser )
            {
                if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && !_attacker )
                {
                    return false;
                }
            }
        }

        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.PillageCapital || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.PillageCapital )
            {
                if ( Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.SpyAttacker || Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.AttackerNotServed )
                {
                    if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && _attacker )
                    {
                        return false;
                    }
                }
                else if ( Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.SpyDefender || Mail.AllianceType == Braredex.Vikings.Server.API.MessageType.DefMemberMsg )
                {
                    if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && _attacker )
                    {
                        return false;
                    }
                }
            }
        }

        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenseUser || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenseEspionage )
            {
                if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && _attacker )
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// For non-alliance mail, a non-Victory result hides the non-attacker side in AttackUser,
    /// SpyEvent, PillageCapital and AttackResource. It hides the attacker side in DefenseUser and
    /// DefenseEspionage. For example, in a lost AttackUser report the non-attacker side shows "?".
    /// </summary>
    private bool SimpleBattleMail()
    {
        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackUser || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.SpyEvent )
            {
                if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && !_attacker )
                {
                    return false;
                }
            }
        }

        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.PillageCapital || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.AttackResource )
            {
                if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && !_attacker )
                {
                    return false;
                }
            }
        }

        if ( Battle != null )
        {
            if ( Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenseUser || Battle.Type == Braredex.Vikings.Server.API.BattleMailType.DefenseEspionage )
            {
                if ( Battle.ResultType != Braredex.Vikings.Server.API.BattleResultType.Victory && _attacker )
                {
                    return false;
                }
            }
        }

        return true;
    }
}
