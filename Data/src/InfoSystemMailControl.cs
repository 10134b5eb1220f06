/*
 * Fills the letter's info text according to its subtype. Each case picks a localized template,
 * from either the per-type message table or a named dialog string, and fills it with a player
 * name, a clan's tag and name, or competition points, place and caption. Each filled-in value is
 * wrapped as "[FFE49C]...[-]" inside an outer colour pair, and every colour tag is closed by a
 * "[-]". Subclasses such as InfoCaptionSystemMailControl call this CreateControls first and then
 * append to or replace Info, so their text depends on this running before them.
 */
using EZData;
using UnityEngine;
using Data;
using SimpleJson;
using Braredex.Vikings.Server.API;
using static Language;

/// <summary>
/// Base block that builds the coloured info text for each clan or competition subtype. Subtypes not
/// listed leave Info unset.
/// </summary>
public class InfoSystemMailControl : SystemCommonBlock
{
    /// <summary>
    /// Holds the bindable value behind Info; UI bindings read it through InfoProperty.
    /// </summary>
    private readonly Property<string> _privateInfoProperty = new Property<string>();

    /// <summary>
    /// An empty or null prefab name falls back to "InfoBlock".
    /// </summary>
    public InfoSystemMailControl(string prefabname)
        : base(string.IsNullOrEmpty(prefabname) ? "InfoBlock" : prefabname)
    {
    }

    public Property<string> InfoProperty
    {
        get { return _privateInfoProperty; }
    }

    public string Info
    {
        get { return InfoProperty.GetValue(); }
        set { InfoProperty.SetValue(value); }
    }

    /// <summary>
    /// Runs the base setup first, then sets Info at most once. A subtype with no case leaves Info
    /// as it was.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        
        // The subtype comes from Mail.System, while the cases read player names from System.User
        // and the clan from Alliance.
        switch (Mail.System.SubType)
        {
            case SystemMailType.NotifyNewMemberAddedToAlliance:
                // The joining player's name gets its own line and colour, and the trailing "[-] "
                // closes the outer [DCA563] pair opened at the start.
                Info = " [DCA563]"
                    + string.Format(MailMoreDetailed_Dialogs.PlayerJoinedYourClan, "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n")  
                    + "[-] ";
                break;

            // For these subtypes the subtype value itself is the index into the localized message
            // table.
            case SystemMailType.Exclusionistake:
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.Exclusionistake], "\n[FFE49C][" + Alliance.Tag + "] " + Alliance.Name + "[-]\n") 
                        + "[-] ";
                break;

            case SystemMailType.LeaderPromotion:
                // Same layout as the join notice, but the template comes from the message table
                // instead of a named dialog string.
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.LeaderPromotion], "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n")
                        + "[-] ";
                break;

            case SystemMailType.InviteToClan:
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.InviteToClan], "\n[FFE49C][" + Alliance.Tag + "] " + Alliance.Name + "[-]\n") 
                        + "[-] ";
                break;

            case SystemMailType.MemberLeftAlliance:
                // Unlike the other cases, no newline follows the clan name here.
                Info = " [DCA563]" + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.MemberLeftAlliance], "\n[FFE49C][" + Alliance.Tag + "] " + Alliance.Name + "[-]").ToString() + "[-]";
                break;

            case SystemMailType.MemberLeaveAlliance:
                // Reuses the join-notice layout with the dialog string for a player who left, so
                // only the template differs.
                Info = " [DCA563]"
                    + string.Format(MailMoreDetailed_Dialogs.PlayerLeftYourClan, "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n") 
                    + "[-] ";                        
                break;

            case SystemMailType.DenyCannotEnterAlliance:
                Info = " [DCA563]"
                    + string.Format(MailMoreDetailed_Dialogs.PlayerDeniedInvitationToJoinYourClan, "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n") 
                    + "[-] ";
                break;

            case SystemMailType.NotifyPostReceived:
                // Same shape as the other player-name cases, written on one line.
                Info = " [DCA563]" + string.Format(MailMoreDetailed_Dialogs.PlayerLeftNewMessageOnClanWall, "\n[FFE49C]" + DataHelper.GetUserName(System.User) + "[-]\n") + "[-] ";
                break;
                    
            case SystemMailType.AllianceTM1Results:
                // The order of format arguments follows each localized template: points then
                // caption here, while the tournament results put place between them.
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.AllianceTM1Results], "[FFE49C]" + Helper.FormatNumberWithSeparator(Mail.System.CompetitionMessage.Points, 0, ",") + "[-]", "[FFE49C]" + Mail.System.CompetitionMessage.GetCaption() + "[-]")
                        + "[-] ";
                break;

            case SystemMailType.TournamentResults:
                // Takes three arguments in the order points, place, caption. AllianceTM2Results
                // below uses the same order.
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.TournamentResults], "[FFE49C]" + Helper.FormatNumberWithSeparator(Mail.System.CompetitionMessage.Points, 0, ",") + "[-]", "[FFE49C]" + Mail.System.CompetitionMessage.Place + "[-]", "[FFE49C]" + Mail.System.CompetitionMessage.GetCaption() + "[-]")    
                        + "[-] ";
                break;

            case SystemMailType.TournamentStarted:
                // TournamentStarted gives the caption before the points.
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.TournamentStarted], "[FFE49C]" + Mail.System.CompetitionMessage.GetCaption() + "[-]", "[FFE49C]" + Helper.FormatNumberWithSeparator(Mail.System.CompetitionMessage.Points, 0, ",") + "[-]")
                        + "[-] ";
                break;

            case SystemMailType.AllianceTM2Results:
                // Same three arguments and order as TournamentResults, with its own template
                // index.
                Info = " [DCA563]"
                        + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.AllianceTM2Results], "[FFE49C]" + Helper.FormatNumberWithSeparator(Mail.System.CompetitionMessage.Points, 0, ",") + "[-]", "[FFE49C]" + Mail.System.CompetitionMessage.Place + "[-]", "[FFE49C]" + Mail.System.CompetitionMessage.GetCaption() + "[-]")
                        + "[-] ";
                break;

            case SystemMailType.MemberOutAlliance:
                // The clan comes from the user named in the letter, not from the Alliance
                // property, so that user must have a clan.
                AllianceData userAlliance = Mail.System.User.Alliance;
                // Unlike the earlier clan cases, the clan name here uses [FFBD30] inside outer
                // [FFE49C] text rather than [FFE49C] inside [DCA563].
                string userAllianceName = "\n[FFBD30]" + "[" + userAlliance.Tag + "] " + userAlliance.Name + "[-]\n";
                Info = " [FFE49C]" + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.MemberOutAlliance], userAllianceName) + "[-] ";
                break;

            case SystemMailType.AllianceLiquidated:
                // Reads the block's Alliance, as Exclusionistake does, but uses the
                // [FFBD30]/[FFE49C] colours of MemberOutAlliance.
                string name = "\n[FFBD30]" + "[" + Alliance.Tag + "] " + Alliance.Name + "[-]\n";
                Info = " [FFE49C]" + string.Format(Types_Of_System_Messages.Message[(int)SystemMailType.AllianceLiquidated], name) + "[-] ";
                break;
        }
    }
}
