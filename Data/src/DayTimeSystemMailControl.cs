/*
 * Header block of a system mail that shows the mail's date and time and an icon chosen by the
 * mail's subtype. CreateControls formats Mail.Date into two strings. It then maps System.SubType
 * to a sprite name through a switch, and any subtype without its own case gets the general mail
 * icon.
 */
using EZData;
using UnityEngine;
using Data;
using Braredex.Vikings.Server.API;
using System;

public class DayTimeSystemMailControl : SystemCommonBlock
{
    private readonly Property<string> _privateDateTextProperty = new Property<string>();
    private readonly Property<string> _privateTimeTextProperty = new Property<string>();
    private readonly Property<string> _privateIconProperty = new Property<string>();

    public DayTimeSystemMailControl()
        : base("DayTimeBlock")
    {
    }

    public Property<string> DateTextProperty
    {
        get { return _privateDateTextProperty; }
    }

    public string DateText
    {
        get { return DateTextProperty.GetValue(); }
        set { DateTextProperty.SetValue(value); }
    }

    public Property<string> TimeTextProperty
    {
        get { return _privateTimeTextProperty; }
    }

    public string TimeText
    {
        get { return TimeTextProperty.GetValue(); }
        set { TimeTextProperty.SetValue(value); }
    }

    public Property<string> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public string Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 88); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The slashes are literal text between three separate format items, so the culture's date
        // separator is not used; day 5 of month 3 gives "05/03/" followed by the four-digit year.
        DateText = String.Format("{0:dd}/{0:MM}/{0:yyyy}", Mail.Date);
        // HH is the 24-hour clock, so a quarter past two in the afternoon with seven minutes,
        // 14:07, shows as "14:07".
        TimeText = String.Format("{0:HH}:{0:mm}", Mail.Date);

        // Several subtypes share one sprite name, and a SystemMailType value without a case here
        // falls through to the default.
        switch (System.SubType)
        {
            case SystemMailType.AllianceLiquidated:
                Icon = "icon_44_rasformirovat_alliance";
                break;

            case SystemMailType.Exclusionistake:
                Icon = "icon_36_getout_klan";
                break;

            case SystemMailType.InviteToClan:
                Icon = "icon_42_priziv_v_alliance";
                break;

            case SystemMailType.MemberOutAlliance:
                Icon = "icon_36_getout_klan";
                break;

            case SystemMailType.MemberChangedPosition:
                Icon = "icon_43_peredacha_liderstva";
                break;

            case SystemMailType.MemberMessageAllianceToAllMembers:
                Icon = "icon_35_sms_all";
                break;

            case SystemMailType.MemberLeftAlliance:
                Icon = "icon_36_getout_klan";
                break;

            case SystemMailType.MemberLeaveAlliance:
                Icon = "icon_36_getout_klan";
                break;

            case SystemMailType.NotifyNewMemberAddedToAlliance:
                Icon = "icon_37_zajavki_na_vstuplenie";
                break;

            case SystemMailType.LeaderPromotion:
                Icon = "icon_43_peredacha_liderstva";
                break;

            case SystemMailType.NotifyPostReceived:
                Icon = "icon_32_stena_klana";
                break;

            case SystemMailType.DenyCannotEnterAlliance:
                Icon = "icon_37_zajavki_na_vstuplenie";
                break;

            default:
                Icon = "icon_64_mail";
                break;
        }
    }
}
