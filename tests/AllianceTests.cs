/*
 * Drives the game client's alliance screens end to end against a local game server. Each [Fact]
 * runs its body inside Game, which starts the server first and, in a finally block, clears the
 * awaited command and stops the server. The helpers open the alliance panel on a tab, click menu
 * blocks by their type number, answer alert dialogs and found or join an alliance, and they build
 * on one another: WithErik uses CreateAlliance and AllianceRequests, and JoinRavens uses
 * UserRequests and OpenAlliancePanel. Steps go through the client's controls where one exists and
 * through the Core.Server plugins where none does. After each step the code polls with Wait until
 * Core.Game.User shows the change. Internal market and embassy controls are reached by reflection
 * through Set, Call and OrderBlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Braredex.Vikings.Server.API;
using Xunit;
using static Start;

/// <summary>
/// The alliance's jobs from the program's start: list, search, create and delete; info and status;
/// requests and invitations; roles; the wall; name, tag, description and crest; battle mail and
/// statistics; help; the wonder and its defenders; the alliance market. The game server stand-in holds
/// two alliances, "Northmen" [NRD] (closed) and "Ravens" [RVN] (open, inviting each new user), and
/// Erik, who asks to join each alliance made.
/// </summary>
public class AllianceTests
{
    /// <summary>
    /// Read anew on each access, so every assertion sees whatever user object Core.Game holds at
    /// that moment, not one captured when the test began.
    /// </summary>
    private static User Me
    {
        get { return Core.Game.User; }
    }

    /// <summary>
    /// The text of the alert dialog that opens next.
    /// </summary>
    private static string Alert()
    {
        // The message sits in the dialog's Data under the key "text", and the tests compare it
        // with the Language.Message strings the client shows.
        return Opened<AlertDialog>().Data.Get<string>("text");
    }

    /// <summary>
    /// Wraps every test body so that no server and no pending command outlive a test, whether it
    /// passes or throws.
    /// </summary>
    private static void Game(Action body)
    {
        // Started before the body runs, because the body's panels and plugin calls all talk to
        // this server.
        var server = Start.Game();
        try
        {
            // A failed assertion throws out of here, and the finally block below still runs.
            body();
        }
        finally
        {
            // The awaited command is shared by every plugin (static): a test that ends before its
            // answer would hold the next test's commands back. The client clears it on a lost
            // connection (Game.CleanupData); done here at once.
            if (Core.Server != null && Core.Server.Game != null)
                Core.Server.Game.Cleanup();
            // Stopped last, after the cleanup, while Core.Server is still reachable for that
            // cleanup.
            server.Stop();
        }
    }

    /// <summary>
    /// Clicks Yes on the alert dialog that opens next.
    /// </summary>
    private static void Yes()
    {
        // Waiting for the dialog first makes sure the content found on the next line belongs to
        // the alert that just opened.
        Opened<AlertDialog>();
        // Yes confirms the question. Tests that need two confirmations, such as deleting an
        // alliance, call this helper twice.
        Shown<AlertContentElements>().YesClick();
    }

    /// <summary>
    /// Clicks the menu block of the type on the active panel (the alliance tabs' menus).
    /// </summary>
    private static void Block(int type)
    {
        AllianceMenuBlockControl block = null;
        // The lambda keeps searching until no panel is opening and the active panel holds a block
        // of that type; it then stores the match in block. Only the active panel is searched, so a
        // block on a panel underneath is never clicked. Type numbers used below: 0 wall, 1
        // statistics, 2 battle mail, 3 help, 4 market, 6 letter to all, 7 leave, 8 status, 9 and
        // 10 requests, 11 name, 12 crest, 13 description, 14 leadership, 15 delete, 16 to 18
        // market pages.
        Assert.True(Wait(() => !PanelManager.Instance.IsPanelOpening
            && (block = All<AllianceMenuBlockControl>(PanelManager.Instance.ActivePanel).FirstOrDefault(b => b.Type == type)) != null),
            "no menu block " + type);
        // block is set here, because the assertion above fails the test when no block was found.
        block.Clicked();
    }

    /// <summary>
    /// Opens the alliance panel as the bottom bar's button does, on the tab of the index.
    /// </summary>
    private static AlliancePanel OpenAlliancePanel(int tab = 0)
    {
        // Waits until no panel is opening, so this open request does not arrive while another
        // panel is still being built.
        Assert.True(Wait(() => !PanelManager.Instance.IsPanelOpening), "a panel is still opening");
        // Opened by type, as the bottom bar's button does, rather than by making the panel
        // directly.
        PanelManager.Instance.OpenPanel(typeof(AlliancePanel));
        var panel = Opened<AlliancePanel>();
        // Tabs as these tests use them: without an alliance, 0 is the create form, 1 the alliance
        // list and 2 the user's requests; inside an alliance, 0 is the menu, 1 the members and 2
        // management or requests.
        Find<TabControl>(panel).SetSelectedIndex(tab, true);
        return panel;
    }

    /// <summary>
    /// Founds an alliance through the panel's create tab, with its random crest.
    /// </summary>
    private static AlliancePanel CreateAlliance(string name = "Sea Wolves", string tag = "SWF")
    {
        // Tab 0 shows the create form only while the user has no alliance.
        OpenAlliancePanel();
        var form = Shown<CreateAllianceMenuControl>();
        form.AllyName = name;
        form.AllyTag = tag;
        form.AllyDesc = "We sail";
        // 1.5 of run time passes before the button is pressed. Every create step in these tests
        // pauses like this before CreateButtonClick.
        Start.Run(1.5);
        form.CreateButtonClick();
        // The helper waits for the member list as well as the alliance, because later steps read
        // Me.AllianceMembers. Founding takes 500 of the user's money: 1000 before, 500 after.
        Assert.True(Wait(() => Me.Alliance != null && Me.AllianceMembers != null), "no alliance");
        // Returns the alliance panel that is open after founding, not the one opened at the start.
        return Opened<AlliancePanel>();
    }

    /// <summary>
    /// The user's requests tab (panel without an alliance), on its incoming (0) or outgoing (1) list.
    /// </summary>
    private static List<AllianceRequestItemControl> UserRequests(int list)
    {
        // Tab 2 holds the requests tab only while the user is in no alliance.
        OpenAlliancePanel(2);
        var tabs = Shown<RequestsTabControl>();
        Find<TabControl>(tabs).SetSelectedIndex(list, true);
        // The list gets one second to fill, and the rows are returned as they stand then. A caller
        // that uses Single fails if the list is still empty or holds more than one row.
        Start.Run(1);
        return All<AllianceRequestItemControl>(Find<TabControl>(tabs).GetTab(list));
    }

    /// <summary>
    /// Confirms the Ravens' invitation from the requests tab and returns the alliance panel.
    /// </summary>
    private static AlliancePanel JoinRavens()
    {
        // The user starts with exactly one incoming invitation, the Ravens', so Single both checks
        // this and picks it.
        var invitation = UserRequests(0).Single();
        invitation.AcceptBtnClick();
        // The helper also waits for HelpPointsData, because the help and market tests that call it
        // read help points right away.
        Assert.True(Wait(() => Me.Alliance != null && Me.AllianceMembers != null && Me.HelpPointsData != null), "not joined");
        // Closing everything and opening again gives the member's version of the panel, with the
        // member tabs instead of the requests tab.
        PanelManager.CloseAll();
        return OpenAlliancePanel();
    }

    /// <summary>
    /// The leader's incoming (management block 9) or outgoing (10) requests, as their panel shows them.
    /// </summary>
    private static List<AllianceRequestsControl> AllianceRequests(int block)
    {
        // For a leader, tab 2 is the management tab. Block 9 lists requests made to the alliance
        // and block 10 the invitations it has sent.
        OpenAlliancePanel(2);
        Block(block);
        Start.Run(1);
        // Returns every request row on the active panel after a one-second wait. It may be empty,
        // which the decline test relies on.
        return All<AllianceRequestsControl>(PanelManager.Instance.ActivePanel);
    }

    /// <summary>
    /// Founds an alliance and takes in Erik, who asked to join it.
    /// </summary>
    private static Data.AllianceMemberData WithErik()
    {
        // Once an alliance is founded, Erik asks to join it, so block 9 then holds exactly his
        // request.
        CreateAlliance();
        AllianceRequests(9).Single().AcceptButtonClick();
        // Two members means the leader plus Erik.
        Assert.True(Wait(() => Me.AllianceMembersCount == 2), "Erik not taken in");
        PanelManager.CloseAll();
        // Erik is the only member whose user id differs from the user's own.
        return Me.AllianceMembers.List.Single(m => m.User.Id != Me.Id);
    }

    [Fact]
    public void ListAndSearchAlliances()
    {
        Game(() =>
        {
            // A text field made before the list's: its edits are not taken for the search bar's.
            var other = new UnityEngine.GameObject("Other input").AddComponent<UIInputEx>();
            // Tab 1 lists the alliances when the user has none: two rows, Northmen and Ravens.
            var panel = OpenAlliancePanel(1);
            Assert.True(Wait(() => All<AllianceSearchItemControl>(panel).Count == 2), "alliances not listed");
            // The other field's value is changed after the list is built. The next line checks
            // that the list's Data has no search text from that edit.
            other.value = "skal";
            Assert.False(Find<AlliancesListControl>(panel).Data.Contain("allianceSearchText"));
            var rows = All<AllianceSearchItemControl>(panel);
            // The names are sorted before comparing, so the order in which the rows arrive does
            // not matter.
            Assert.Equal(new[] { "[NRD] Northmen", "[RVN] Ravens" }, rows.Select(r => r.Name).OrderBy(n => n));
            // The Ravens invited the user: their row's request button is blocked.
            Assert.True(rows.Single(r => r.Name.Contains("Ravens")).SendRequestIsBlocked);

            var search = Find<AllianceSearchControl>(panel);
            // A lower-case part of the name finds the Northmen, so the match is not
            // case-sensitive.
            search.AllyName = "north";
            search.SearchClick();
            Assert.True(Wait(() => All<AllianceSearchItemControl>(panel).Count == 1), "search not answered");
            Assert.Equal("[NRD] Northmen", Find<AllianceSearchItemControl>(panel).Name);
            // The info title carries the number of alliances found, 1 here.
            Assert.Contains("1", search.InfoTitle);

            // The Ravens' tag finds them on the server but not by name: no row, and a count of 0.
            search.AllyName = "rvn";
            search.SearchClick();
            // The literal match includes the markup around the count, exactly as the title holds
            // it.
            Assert.True(Wait(() => search.InfoTitle.Contains("[fffaad]0[-]")), "count not updated");
            Assert.Empty(All<AllianceSearchItemControl>(panel));
        });
    }

    [Fact]
    public void CreateAnAllianceAfterTheNameAndTagChecks()
    {
        Game(() =>
        {
            // Uses the defaults: Sea Wolves, SWF and the description "We sail".
            var panel = CreateAlliance();

            Assert.Equal("Sea Wolves", Me.Alliance.Name);
            Assert.Equal("SWF", Me.Alliance.Tag);
            Assert.Equal("We sail", Me.Alliance.Description);
            Assert.Equal(AllianceMemberRoleType.Leader, Me.AllianceRole);
            Assert.Equal(1, Me.AllianceMembersCount);
            // Founding cost 500 of the starting 1000.
            Assert.Equal(500, Me.Money);
            Assert.Equal("Sea Wolves", panel.Caption);
            Assert.NotNull(Find<MyAllianceTabControl>(panel));
            // For the leader, tab 2 holds the management tab.
            Find<TabControl>(panel).SetSelectedIndex(2, true);
            Assert.NotNull(Shown<AllianceManagementTabControl>());
        });
    }

    [Fact]
    public void TheCreateFormsLanguageDialogListsTheLanguagesAndTheAllianceTakesTheOneChosen()
    {
        Game(() =>
        {
            OpenAlliancePanel();
            var form = Shown<CreateAllianceMenuControl>();
            form.SelectLanguage();
            List<AllianceLanguageSelectItem> items = null;
            // The dialog must be active and show one item for each entry of
            // LanguageInitializer.knownLanguages.
            Assert.True(Wait(() => PanelManager.Instance.ActivePanel is AllianceLanguageSelectDialog
                && (items = All<AllianceLanguageSelectItem>(PanelManager.Instance.ActivePanel)).Count == LanguageInitializer.knownLanguages.Length), "the languages are not listed");
            items.Single(i => i.Language == "de").ClickTile();
            // The dialog content's class is found by its type name, and its AcceptButtonClick is
            // invoked by reflection through Call.
            Call(All<DynamicControl>(PanelManager.Instance.ActivePanel).Single(c => c.GetType().Name == "AllianceLanguageSelectContent"), "AcceptButtonClick");
            // The form shows the language's display name, while the alliance stores the code "de",
            // as checked after founding.
            Assert.Equal(LanguageInitializer.getLanguageName("de"), form.AllyLang);

            form.AllyName = "Sea Wolves";
            form.AllyTag = "SWF";
            Start.Run(1.5);
            form.CreateButtonClick();
            Assert.True(Wait(() => Me.Alliance != null), "no alliance");
            Assert.Equal("de", Me.Alliance.Language);
        });
    }

    [Fact]
    public void TheCreateFormRefusesAnEmptyOrShortNameAndANameOrTagInUse()
    {
        Game(() =>
        {
            OpenAlliancePanel();
            var form = Shown<CreateAllianceMenuControl>();
            // The same 1.5 pause as in CreateAlliance, taken once before all four attempts.
            Start.Run(1.5);

            // A name of spaces only is taken as no name at all.
            form.AllyName = "  ";
            form.AllyTag = "ABC";
            form.CreateButtonClick();
            Assert.Equal(Language.Message.YouHaveToEnterFieldClanName, Alert());
            // Back closes the alert so that the form underneath takes the next attempt.
            PanelManager.Back();

            // Two characters, one short of the three-character minimum.
            form.AllyName = "Ab";
            form.CreateButtonClick();
            Assert.Equal(Language.Message.YouHaveToEnterAtLeast3Symbols, Alert());
            PanelManager.Back();

            // The server's name check finds the Ravens.
            form.AllyName = "ravens";
            form.CreateButtonClick();
            // The server answers a name in use with warning 33. The tag check below gives the same
            // warning.
            Assert.Equal((string)Language.Message.Warnings[33], Alert());
            PanelManager.Back();

            form.AllyName = "Sea Wolves";
            // The name is free this time, but the Northmen's tag is taken.
            form.AllyTag = "NRD";
            form.CreateButtonClick();
            Assert.Equal((string)Language.Message.Warnings[33], Alert());
            Assert.Null(Me.Alliance);
            // None of the four attempts founded anything, so the starting 1000 is untouched.
            Assert.Equal(1000, Me.Money);
        });
    }

    [Fact]
    public void DeleteTheAllianceAfterTwoConfirmations()
    {
        Game(() =>
        {
            CreateAlliance();
            // Switches to the management tab, which holds the delete block (15).
            Find<TabControl>(PanelManager.Instance.ActivePanel).SetSelectedIndex(2, true);
            Block(15);
            // Two separate alerts ask before deletion, and each needs a Yes.
            Yes();
            Yes();

            Assert.True(Wait(() => Me.Alliance == null), "alliance not deleted");
            // Without an alliance, the role falls back to Undefined.
            Assert.Equal(AllianceMemberRoleType.Undefined, Me.AllianceRole);
            var panel = OpenAlliancePanel(1);
            Assert.Equal(Language.Alliance_PlayerNotIn_Dialog.Win_Name, panel.Caption);
            // Two rows again, Northmen and Ravens, so the deleted alliance is gone from the list.
            Assert.True(Wait(() => All<AllianceSearchItemControl>(panel).Count == 2), "the list still holds it");
        });
    }

    [Fact]
    public void ShowAnAlliancesInfoAndChangeTheStatus()
    {
        Game(() =>
        {
            var panel = OpenAlliancePanel(1);
            Assert.True(Wait(() => All<AllianceSearchItemControl>(panel).Count == 2), "alliances not listed");
            // The info button on a list row opens the alliance's panel for an outsider.
            All<AllianceSearchItemControl>(panel).Single(r => r.Name.Contains("Northmen")).InfoBtnClick();
            var info = Opened<EnemyAlliancePanel>();
            // That panel keeps the alliance it shows in its Data under the key "alliance".
            var alliance = info.Data.Get<Data.AllianceData>("alliance");
            Assert.Equal("Northmen", alliance.Name);
            Assert.Equal(AllianceStatusType.Closed, alliance.AllianceStatus);
            Assert.Equal("Bjorn", alliance.Leader.Name);
            // The Northmen have one member, their leader Bjorn.
            Assert.Single(alliance.Members.List);
            PanelManager.CloseAll();

            CreateAlliance();
            // A newly founded alliance starts as open.
            Assert.Equal(AllianceStatusType.Opened, Me.Alliance.AllianceStatus);
            Find<TabControl>(PanelManager.Instance.ActivePanel).SetSelectedIndex(2, true);
            Block(8);
            var dialog = Shown<AllianceStatusChangeDialogContent>();
            // The switch starts on because the alliance is open. One click turns it off, and
            // saving then closes the alliance.
            Assert.True(dialog.Switched);
            dialog.SwitchButtonClick();
            dialog.SaveButtonClick();
            Assert.True(Wait(() => Me.Alliance.AllianceStatus == AllianceStatusType.Closed), "status not changed");
        });
    }

    [Fact]
    public void SendAndCancelARequestThenDeclineAnInvitation()
    {
        Game(() =>
        {
            // The Ravens' invitation is the only incoming entry.
            var invitation = UserRequests(0).Single();
            Assert.True(invitation.IsIncoming);
            Assert.Equal("[RVN] Ravens", invitation.Name);
            invitation.CancelBtnClick();
            // A declined invitation leaves the Accept list of Me.Requests empty.
            Assert.True(Wait(() => Me.Requests != null && Me.Requests.Dictionary[MessageType.Accept].Alliances.Count == 0), "invitation not declined");
            PanelManager.CloseAll();

            var panel = OpenAlliancePanel(1);
            Assert.True(Wait(() => All<AllianceSearchItemControl>(panel).Count == 2), "alliances not listed");
            var northmen = All<AllianceSearchItemControl>(panel).Single(r => r.Name.Contains("Northmen"));
            // The request is sent from the row itself, without opening the alliance's info.
            northmen.SendMemberRequestClick();
            // The Northmen are closed: the request waits and the row's button is blocked.
            Assert.True(Wait(() => northmen.SendRequestIsBlocked), "request not sent");
            Assert.Null(Me.Alliance);
            PanelManager.CloseAll();

            // List 1 holds the requests the user has sent.
            var sent = UserRequests(1).Single();
            Assert.Equal("[NRD] Northmen", sent.Name);
            sent.CancelIncomingButtonClick();
            // The cancel asks again in its own dialog, and this button confirms it.
            Shown<AllianceCancelRequestByUserDialogContent>().RemoveRequestButtonClick();
            Assert.True(Wait(() => Me.Requests.Dictionary[MessageType.Cancel].Alliances.Count == 0), "request not cancelled");
            PanelManager.CloseAll();
            // The invitation was declined at the start and nothing new has come in, so the
            // incoming list is empty.
            Assert.Empty(UserRequests(0));
            Assert.Null(Me.Alliance);
        });
    }

    [Fact]
    public void ConfirmAnInvitationThenLeave()
    {
        Game(() =>
        {
            var panel = JoinRavens();
            Assert.Equal("Ravens", Me.Alliance.Name);
            Assert.Equal(AllianceMemberRoleType.Member, Me.AllianceRole);
            // The Ravens had one member before, so joining makes two.
            Assert.Equal(2, Me.AllianceMembersCount);
            Assert.Equal("Ravens", panel.Caption);
            // A member gets no management tab.
            Assert.Null(Find<AllianceManagementTabControl>(panel));

            // Block 7 on the member's menu tab is Leave. As a plain member the user gets the
            // question, not the leader's refusal.
            Block(7);
            Yes();
            Assert.True(Wait(() => Me.Alliance == null), "not left");
            // Leaving resets the member count to 0.
            Assert.Equal(0, Me.AllianceMembersCount);
        });
    }

    [Fact]
    public void AcceptAMemberThenRemoveHim()
    {
        Game(() =>
        {
            var erik = WithErik();
            Assert.Equal("Erik", erik.User.Name);
            Assert.Equal(AllianceMemberRoleType.Member, erik.Role);

            // Tab 1 lists the members when the user is in an alliance.
            OpenAlliancePanel(1);
            Assert.True(Wait(() => All<AllianceMemberInfoControl>(PanelManager.Instance.ActivePanel).Count == 2), "members not shown");
            Shown<AllianceMemberInfoControl>();
            // Clicking Erik's row opens the player menu dialog with remove and role actions.
            All<AllianceMemberInfoControl>(PanelManager.Instance.ActivePanel).Single(m => m.Name == "Erik").ControlClick();
            Shown<AlliancePlayerMenuDialogContent>().RemoveButtonClick();
            // Removing a member asks once for confirmation.
            Yes();
            Assert.True(Wait(() => Me.AllianceMembers.List.Count == 1), "Erik not removed");
        });
    }

    [Fact]
    public void DeclineARequestThenInviteAndCancelTheInvitation()
    {
        Game(() =>
        {
            CreateAlliance();
            int erikId = 0;
            // Takes the first requester's id from the server's answer. The handler is attached
            // only around the call that triggers that answer and is removed right after, so later
            // events cannot overwrite erikId.
            ParameterHandler<Data.AllianceRequestEventData> read = d => erikId = d.List.Select(r => r.User.Id).FirstOrDefault();
            Core.Server.Alliance.RequestsInfo += read;
            // Exactly one request, Erik's, is expected.
            var request = AllianceRequests(9).Single();
            Core.Server.Alliance.RequestsInfo -= read;
            Assert.True(request.IsIncoming);
            request.RejectRequestButtonClick();
            // A rejection asks for confirmation before it is sent.
            Yes();
            Assert.True(Wait(() => All<AllianceRequestsControl>(PanelManager.Instance.ActivePanel).Count == 0), "request not declined");
            PanelManager.CloseAll();

            // As the enemy player's dialog invites a user.
            Core.Server.Alliance.SendRequestToUser(erikId, "Join us");
            // Block 10 shows the invitation just sent, which is why IsIncoming is false.
            var invitation = AllianceRequests(10).Single();
            Assert.False(invitation.IsIncoming);
            Assert.Equal("Erik", invitation.Name);
            invitation.RejectInvitationButtonClick();
            Assert.True(Wait(() => All<AllianceRequestsControl>(PanelManager.Instance.ActivePanel).Count == 0), "invitation not cancelled");
            // Neither the declined request nor the cancelled invitation added a member.
            Assert.Equal(1, Me.AllianceMembersCount);
        });
    }

    [Fact]
    public void ChangeAMembersRoleAndHandOverLeadership()
    {
        Game(() =>
        {
            var erik = WithErik();
            OpenAlliancePanel(1);
            Assert.True(Wait(() => All<AllianceMemberInfoControl>(PanelManager.Instance.ActivePanel).Count == 2), "members not shown");
            All<AllianceMemberInfoControl>(PanelManager.Instance.ActivePanel).Single(m => m.Name == "Erik").ControlClick();
            // The role control in the player menu opens the dialog for choosing a role.
            Shown<AlliancePlayerMenuDialogContent>().RangControlClick();
            var roles = Shown<AllianceRoleChangeDialogContent>();
            // Picking the Elder tile only selects it. Nothing is sent until the change button is
            // pressed.
            All<AllianceRangChangeDialogItemControl>(roles).Single(i => i.Rang == AllianceMemberRoleType.Elder).ClickTile();
            roles.ChangeRoleButtonClick();
            Assert.True(Wait(() => Me.AllianceMembers.List.Single(m => m.User.Id == erik.User.Id).Role == AllianceMemberRoleType.Elder), "role not changed");
            PanelManager.CloseAll();

            OpenAlliancePanel(2);
            Block(14);
            // The first click picks Erik from the leadership block. The second confirms in the
            // dialog that follows.
            Shown<AllianceGiveLeadershipMemberControl>().SetAsLeaderButtonClick();
            Shown<AllianceSetMemberAsLeaderDialogContent>().SetAsLeaderButtonClick();
            // The former leader becomes Vice.
            Assert.True(Wait(() => Me.AllianceRole == AllianceMemberRoleType.Vice), "leadership not handed over");
            // As the members' tab asks again when a member changes.
            Core.Game.AllianceManager.GetAllianceInfo(Me.Alliance.Id);
            Assert.True(Wait(() => Me.AllianceMembers.List.Single(m => m.Role == AllianceMemberRoleType.Leader).User.Id == erik.User.Id),
                "Erik is not the leader");
        });
    }

    [Fact]
    public void ALeaderWithMembersCannotLeaveAndAnUnchangedStatusIsNotSent()
    {
        Game(() =>
        {
            WithErik();
            OpenAlliancePanel(0);
            // Block 7 on the menu tab again. A leader with another member gets a refusal instead
            // of a leave question.
            Block(7);
            Assert.Equal(Language.Message.YouCantQuitClanCauseYouAreItsLeaderToBeAbleToLeaveClanYouMustFirstDelegatePowerAnotherClanParticipantChooseNewClanLeader, Alert());
            PanelManager.CloseAll();

            OpenAlliancePanel(2);
            Block(8);
            // Saving the status dialog without flipping its switch.
            Shown<AllianceStatusChangeDialogContent>().SaveButtonClick();
            Assert.Equal(Language.Message.YouHaventMadeAnyChanges, Alert());
            // Half a second passes so that any request sent by mistake would have been answered
            // before the checks below.
            Start.Run(0.5);
            Assert.Equal("Sea Wolves", Me.Alliance.Name);
            Assert.Equal(AllianceMemberRoleType.Leader, Me.AllianceRole);
            Assert.Equal(AllianceStatusType.Opened, Me.Alliance.AllianceStatus);
        });
    }

    [Fact]
    public void WriteAndRemoveWallMessagesAndMessageAllMembers()
    {
        Game(() =>
        {
            JoinRavens();
            Block(0);
            var wall = Opened<AllianceWallPanel>();
            // The Ravens' wall starts with one message.
            Assert.True(Wait(() => All<AllianceWallMessageControl>(wall).Count == 1), "wall not listed");

            Find<AllianceWallInteractiveBlockControl>(wall).WriteMessageButtonClick();
            var write = Shown<AllianceWallWriteMessageDialogContent>();
            write.MessageInput = "Row harder!";
            write.SendButtonClick();
            Assert.True(Wait(() => All<AllianceWallMessageControl>(wall).Count == 2), "message not added");

            // The row is found by its text, so the old message stays untouched.
            All<AllianceWallMessageControl>(wall).Single(m => m.Message.Contains("Row harder!")).RemoveButtonClick();
            Yes();
            Assert.True(Wait(() => All<AllianceWallMessageControl>(wall).Count == 1), "message not removed");
            PanelManager.CloseAll();

            // The letter to all is sent from the user's own alliance here, so the user leaves the
            // Ravens and founds one.
            CreateAllianceAfterLeaving();
            Block(6);
            var letter = Shown<AllianceMessageToAllControl>();
            letter.ThemeBlockText = "Muster";
            letter.MessageBlockText = "At dawn";
            letter.SendButtonClick();
            // The letter counts as sent once its panel is no longer the active one.
            Assert.True(Wait(() => !(PanelManager.Instance.ActivePanel is AllianceMessageToAllPanel)), "letter not sent");
            Start.Run(0.5);
            // The game is still running after the send.
            Assert.True(Core.Game.IsStarted);

            // Delivered to each member's mail, the sender's too: listed by its title, opened to its text.
            PanelManager.CloseAll();
            PanelManager.OpenMails();
            var mail = Opened<MailPanel>();
            // Tab 2 of the mail panel holds the system mails, where the alliance letter arrives.
            Find<TabControl>(mail).SetSelectedIndex(2);
            SystemMailListItem row = null;
            // The row is found by its title, Muster, which the list shows as the last message.
            Assert.True(Wait(() => (row = All<SystemMailListItem>(mail).FirstOrDefault(r => r.LastMessage == "Muster")) != null), "letter not delivered");
            row.Click();
            Assert.Equal("At dawn", Shown<InfoDetalSystemMailControl>().Description);

            // Removed from its dialog as the first mail listed: the next one shows in its place.
            Find<ReportMailNavigationBlock>(mail).RemoveClick();
            Assert.True(Wait(() => !All<SystemMailListItem>(mail).Any(r => r.LastMessage == "Muster")), "letter not removed");
            Assert.Same(mail, PanelManager.Instance.ActivePanel);
            // After the removal, the dialog shows the next mail, and its caption is the title for
            // SystemMailType.CompetitionRewardedUser.
            Assert.Equal((string)Language.Types_Of_System_Messages.Title[(int)SystemMailType.CompetitionRewardedUser], Find<SystemMailDialog>(mail).PanelCaption);
        });
    }

    /// <summary>
    /// The market's order block (an internal class of the client) on the order dialog.
    /// </summary>
    private static DynamicControl OrderBlock()
    {
        DynamicControl block = null;
        // The same search as in Block, but it matches an internal control by its type name, since
        // that type cannot be named in this code.
        Assert.True(Wait(() => !PanelManager.Instance.IsPanelOpening
            && (block = All<DynamicControl>(PanelManager.Instance.ActivePanel).FirstOrDefault(c => c.GetType().Name == "AllianceMarketOrderBlock")) != null),
            "no order block");
        return block;
    }

    private static void Set(object o, string property, object value)
    {
        // Looks for the property among both public and non-public instance members. If the name is
        // not found, GetProperty returns null and the call throws, which fails the test.
        o.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
    }

    private static void Call(object o, string method)
    {
        // Only parameterless methods are matched, because Type.EmptyTypes is passed. Invoke then
        // runs the method with no arguments.
        o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(o, null);
    }

    /// <summary>
    /// Leaves the Ravens and founds an alliance of the user's own.
    /// </summary>
    private static void CreateAllianceAfterLeaving()
    {
        // Leaves through the plugin directly, since the helper needs no screen for this.
        Core.Server.Alliance.LeaveAlliance();
        Assert.True(Wait(() => Me.Alliance == null), "not left");
        CreateAlliance();
    }

    [Fact]
    public void EmptyWallMessagesAndLettersAreRefused()
    {
        Game(() =>
        {
            // The new alliance's wall has no messages yet.
            CreateAlliance();
            Block(0);
            var wall = Opened<AllianceWallPanel>();
            Find<AllianceWallInteractiveBlockControl>(wall).WriteMessageButtonClick();
            var write = Shown<AllianceWallWriteMessageDialogContent>();
            // Text of spaces only counts as empty, as with the alliance name.
            write.MessageInput = "   ";
            write.SendButtonClick();
            Assert.Equal(Language.Message.EnterTextOfMessage, Alert());
            PanelManager.CloseAll();

            OpenAlliancePanel(0);
            Block(6);
            var letter = Shown<AllianceMessageToAllControl>();
            // An empty subject is refused, even though the body has text.
            letter.ThemeBlockText = string.Empty;
            letter.MessageBlockText = "At dawn";
            letter.SendButtonClick();
            Assert.Equal(Language.Message.YouHaveToIndicateSubjectOfMessage, Alert());
            // wall is the wall panel opened earlier. It still shows no message, so the refused
            // text was not posted.
            Assert.Empty(All<AllianceWallMessageControl>(wall));
        });
    }

    [Fact]
    public void ChangeNameAndTagDescriptionAndCrest()
    {
        Game(() =>
        {
            CreateAlliance();
            Find<TabControl>(PanelManager.Instance.ActivePanel).SetSelectedIndex(2, true);
            Block(11);
            var rename = Shown<AllianceChangeNameDialogContent>();
            // The rename dialog starts with the current tag filled in.
            Assert.Equal("SWF", rename.TagInputText);
            rename.NameInputText = "Iron Wolves";
            rename.TagInputText = "IWF";
            rename.BuyAndApplyButtonClick();
            Assert.True(Wait(() => Me.Alliance.Name == "Iron Wolves" && Me.Alliance.Tag == "IWF"), "not renamed");
            // Renaming cost 50: 500 before, 450 after.
            Assert.Equal(450, Me.Money);
            // The panel's caption follows the new name.
            Assert.True(Wait(() => Opened<AlliancePanel>().Caption == "Iron Wolves"), "caption not changed");

            Block(13);
            var description = Shown<AllianceChangeDescriptionDialogContent>();
            description.MessageInput = "Iron and salt";
            description.SendButtonClick();
            Assert.True(Wait(() => Me.Alliance.Description == "Iron and salt"), "description not changed");

            var gerb = Me.Alliance.Gerb;
            Block(12);
            var crest = Shown<AllianceCrestEditDialogContent>();
            var icons = All<AllianceCrestsContainer>(crest).First();
            // Moves to the next crest icon and wraps with modulo. With 4 icons and index 3
            // selected, (3 + 1) % 4 gives 0.
            icons.SelectItem((icons.SelectedId + 1) % Core.Game.Dictionary.AllianceCrestsIcons.Count);
            crest.BuyAndApplyButtonClick();
            // The crest is compared with the one saved before the change, so any new value passes.
            Assert.True(Wait(() => Me.Alliance.Gerb != gerb), "crest not changed");
            // The crest cost another 50: 450 before, 400 after.
            Assert.Equal(400, Me.Money);
        });
    }

    [Fact]
    public void AnUnchangedOrShortNameAndTagAreRefused()
    {
        Game(() =>
        {
            CreateAlliance();
            Find<TabControl>(PanelManager.Instance.ActivePanel).SetSelectedIndex(2, true);
            Block(11);
            var rename = Shown<AllianceChangeNameDialogContent>();
            // Nothing has been edited yet, so name and tag still match the alliance.
            rename.BuyAndApplyButtonClick();
            Assert.Equal(Language.Message.YouHaventMadeAnyChangesToTagOrClanName, Alert());
            PanelManager.Back();

            // A two-character tag is below the three-character minimum.
            rename.TagInputText = "IW";
            rename.BuyAndApplyButtonClick();
            Assert.Equal(Language.Message.YouHaveToEnterAtLeast3Symbols, Alert());
            Start.Run(0.5);
            Assert.Equal("SWF", Me.Alliance.Tag);
            // Both refusals left the tag and the money (500) as they were.
            Assert.Equal(500, Me.Money);
        });
    }

    [Fact]
    public void ReadCountAndRemoveBattleMailAndShowStatistics()
    {
        Game(() =>
        {
            JoinRavens();
            Block(2);
            var mail = Opened<AllianceBattleMailPanel>();
            // The Ravens have one battle mail, a victory, listed under Astrid.
            Assert.True(Wait(() => All<AllianceBattleMailListItem>(mail).Count == 1), "battle mail not read");
            var item = Find<AllianceBattleMailListItem>(mail);
            Assert.True(item.Victory);
            Assert.Equal("Astrid", item.LastMessage);

            // Nothing in the client's screens removes an alliance's battle mail, and the open list
            // leaves a removed mail in place: the plugin's call, then the count and the list again.
            Core.Server.Alliance.RemoveBattleMail(item.ReportMail.Key);
            // Starts at -1, so that an answer of 0 can be told apart from no answer at all.
            int count = -1;
            ParameterHandler<int> read = n => count = n;
            Core.Server.Alliance.AllianceMailBattleQuantity += read;
            Core.Server.Alliance.RequestAllianceMailBattleQuantity();
            Assert.True(Wait(() => count == 0), "count not answered");
            // The handler is detached, so later count events no longer write to this local.
            Core.Server.Alliance.AllianceMailBattleQuantity -= read;
            PanelManager.CloseAll();
            OpenAlliancePanel(0);
            Block(2);
            mail = Opened<AllianceBattleMailPanel>();
            Start.Run(1);
            // Reopened, the list reflects the removal and shows no rows.
            Assert.Empty(All<AllianceBattleMailListItem>(mail));
            PanelManager.CloseAll();

            OpenAlliancePanel(0);
            Block(1);
            var statistics = Opened<AllianceStatisticsPanel>();
            // Three statistic rows are expected.
            Assert.True(Wait(() => All<AllianceStatisticItem>(statistics).Count == 3), "statistics not shown");
            // Help requested 5 (Astrid's), given 0, power of the two members.
            Assert.Equal(new[] { "5", "0", "400" }, All<AllianceStatisticItem>(statistics).Select(i => i.CountText));
        });
    }

    [Fact]
    public void AskForConstructionAndResearchHelpAndHelpOthers()
    {
        Game(() =>
        {
            JoinRavens();
            // A VIP status (no free finish), then the castle's upgrade: its progress block offers help
            // until it is asked for this city's queue.
            Core.Server.Item.UseItem(Me.CurrentCityId, 120);
            // Item 120 gives the VIP status that the existing comment relies on.
            Assert.True(Wait(() => Me.VipStatus == VipStatusType.Active), "no VIP status");
            Start.Run(1);
            PanelManager.CloseAll();
            // The building with Id 1 in the current city is the one upgraded here.
            PanelManager.OpenBuildingPanel(Me.CurrentCity.Buildings.Values.First(b => b.Id == 1));
            Find<BuildingImproveBlock>(Opened<BuildingPanel>()).ImproveClick();
            var progress = Shown<BuildingProgressBlock>();
            Assert.True(Wait(() => progress.Visible && progress.HelpEnabled), "help not offered");
            progress.HelpClick();
            // One help request is recorded, and the block stops offering help.
            Assert.True(Wait(() => Me.UserHelpRequests.Count == 1 && !progress.HelpEnabled), "help still offered");
            PanelManager.CloseAll();
            OpenAlliancePanel();

            Core.Server.Research.Learn(Braredex.Vikings.Server.API.Dictionary.ResearchType.Wood, Braredex.Vikings.Server.API.Dictionary.ObtainType.Resources);
            Assert.True(Wait(() => Me.ResearchQueue.Count == 1), "no research");
            var research = Me.ResearchQueue.Values.Single();
            // As the research's progress item asks for help.
            Core.Server.Alliance.RequestResearchHelp(research.QueueKey);
            Assert.True(Wait(() => Me.UserHelpRequests.Count == 2), "research help not asked");
            // Research help is stored under HelpType.Explore, with the research's queue key.
            Assert.True(Me.ContainsUserHelpRequest(Braredex.Vikings.Server.API.Dictionary.HelpType.Explore, research.QueueKey));

            Block(3);
            var help = Opened<AllianceHelpPanel>();
            var request = Shown<AllianceHelpListItem>();
            Assert.Equal("Astrid", request.UserName);
            // One click helps every listed request at once.
            Find<AllianceHelpAllContent>(help).HelpClick();
            Assert.True(Wait(() => Me.AllianceHelpRequests.Count == 0), "not helped");
            // Astrid's five requests, each of the dictionary's 10 points (LoyaltyPointsPerHelp, ValorPointsPerHelp), of the day's maxima.
            Assert.True(Wait(() => Find<AllianceHelpAllContent>(help).LPoints == "50/1,000"), "no loyalty points");
            Assert.Equal("50/1,000", Find<AllianceHelpAllContent>(help).VPoints);
            Assert.Equal(50, Me.LoyaltyPoints);
            // Helping empties the list of requests from others.
            Assert.Empty(All<AllianceHelpListItem>(help));
        });
    }

    [Fact]
    public void TheWonderWithItsDefenders()
    {
        Game(() =>
        {
            JoinRavens();
            Data.WonderStateData state = null;
            Data.ReinforceEventData defenders = null;
            bool updated = false;
            ParameterHandler<Data.WonderStateData> readState = d => state = d;
            ParameterHandler<Data.ReinforceEventData> readDefenders = d => defenders = d;
            EmptyHandler readUpdate = () => updated = true;
            Core.Server.Alliance.UpdateWonderState += readState;
            Core.Server.Alliance.WonderDefendersListRecieve += readDefenders;
            Core.Server.Alliance.WonderDefendersUpdate += readUpdate;
            // The wonder of the city's kingdom is asked for, and then its defenders.
            Core.Server.Alliance.RequestWonderState(Me.CurrentCity.KingdomId);
            Core.Server.Alliance.RequestWonderDefenders();
            Assert.True(Wait(() => state != null && defenders != null), "wonder not answered");
            Assert.Equal(Me.Alliance.Id, state.AllianceId);
            // One defender, Astrid.
            Assert.Equal("Astrid", defenders.List.Single().User.Name);

            Core.Server.Alliance.RemoveWonderDefender(defenders.List.Single().ReinforceId);
            Assert.True(Wait(() => updated), "defender not removed");
            // Reset to null so the wait below sees a fresh answer and not the earlier list.
            defenders = null;
            Core.Server.Alliance.RequestWonderDefenders();
            Assert.True(Wait(() => defenders != null), "defenders not answered");
            Assert.Empty(defenders.List);
            // All three handlers are detached, so these locals get no further events.
            Core.Server.Alliance.UpdateWonderState -= readState;
            Core.Server.Alliance.WonderDefendersListRecieve -= readDefenders;
            Core.Server.Alliance.WonderDefendersUpdate -= readUpdate;
        });
    }

    /// <summary>
    /// Invites the user of the open player panel from its button, after the question.
    /// </summary>
    private static void Invite()
    {
        CommonButton button = null;
        // Looks for a visible button with the invite text on the enemy player panel, and waits
        // until one exists.
        Assert.True(Wait(() => (button = All<CommonButton>(Opened<EnemyPlayerPanel>()).FirstOrDefault(b => b.Text == Language.Common.InviteToClan && b.Visible)) != null), "no invite button");
        button.Click();
        // Inviting asks first, and Yes confirms it.
        Yes();
    }

    [Fact]
    public void ANameInUseAndInvitingAnAskerOrAnotherClansMemberShowWarnings()
    {
        Game(() =>
        {
            CreateAlliance();
            Find<TabControl>(PanelManager.Instance.ActivePanel).SetSelectedIndex(2, true);
            Block(11);
            var rename = Shown<AllianceChangeNameDialogContent>();
            rename.NameInputText = "Ravens";
            rename.BuyAndApplyButtonClick();
            // A name already used by an alliance is refused with warning 33, as at creation.
            Assert.Equal((string)Language.Message.Warnings[33], Alert());
            PanelManager.CloseAll();

            // Erik, whose request is pending, from the requests' list; Astrid from the wonder the Ravens hold.
            AllianceRequests(9).Single().ShowInfoClick();
            Invite();
            // Inviting someone who has already asked to join gives warning 59.
            Assert.Equal((string)Language.Message.Warnings[59], Alert());
            PanelManager.CloseAll();
            var wonder = new Point(256, 512, 1);
            // Requesting this sector is what fills Me.WorldLocations. The wait below holds until
            // the wonder's point is among those locations.
            Core.Game.KingdomManager.RequestKingdomSectorsFromServer(new List<Point> { new Point(64, 64, 1) });
            Assert.True(Wait(() => Me.WorldLocations.ContainsKey(wonder)), "no wonder");
            // Clicking the location opens the wonder's dialog, which shows who holds it.
            Core.Game.KingdomManager.LocationClicked(wonder);
            Opened<WorldWonderLocationDialog>();
            Assert.Equal("[RVN] Ravens", Shown<WonderCaptureStatusControl>().Alliance);
            Shown<WonderCaptureStatusControl>().InfoBtnClick();
            Invite();
            // Inviting a member of another alliance gives warning 43.
            Assert.Equal((string)Language.Message.Warnings[43], Alert());
            Assert.True(Core.Game.IsStarted);
            Assert.Equal("Sea Wolves", Me.Alliance.Name);
            // The refused rename and invitations left the name and money (500) as they were.
            Assert.Equal(500, Me.Money);
        });
    }

    [Fact]
    public void TheWondersTroopsShowToAMemberAndSendingOneBackOnceOutOfTheClanWarns()
    {
        Game(() =>
        {
            JoinRavens();
            // As the city's info block opens the wonder: held by the Ravens, its troops tab lists Astrid.
            PanelManager.ShowWorldWonderPanel(null, Me.CurrentCity.KingdomId);
            Opened<WorldWonderPanel>();
            // The wonder panel has three tabs here, and tab 1 lists its troops.
            Assert.Equal(3, Shown<TabControl>().TabsCount);
            Shown<TabControl>().SetSelectedIndex(1, true);
            // Her row counts the survivors of her units: 10 warriors.
            Assert.Equal("10", Shown<EmbassyClassListItem>().UnitsValue);
            // Clicking the row opens the details of her reinforcement.
            Shown<EmbassyClassListItem>().Click();
            var details = Opened<EmbassyReinforceDetailPanel>();
            Assert.Equal("Astrid", details.Data.Get<Data.ReinforceData>("reinforce").User.Name);

            // Out of the alliance with her details open, the send back is refused with a warning.
            Core.Server.Alliance.LeaveAlliance();
            Assert.True(Wait(() => Me.Alliance == null), "not left");
            // The send-back button is an internal control, found by type name and clicked through
            // Call.
            Call(All<DynamicControl>(details).First(c => c.GetType().Name == "EmbassySendBackButton"), "Click");
            Yes();
            // Outside the alliance, the send back ends in warning 82, and the game keeps running.
            Assert.Equal((string)Language.Message.Warnings[82], Alert());
            Assert.True(Core.Game.IsStarted);
        });
    }

    [Fact]
    public void OrderAndBuyInTheAllianceMarketAndReadItsHistory()
    {
        Game(() =>
        {
            JoinRavens();
            Block(3);
            // Helping Astrid's five requests earns 10 of each kind per request: 50 valour and 50
            // loyalty points.
            Find<AllianceHelpAllContent>(Opened<AllianceHelpPanel>()).HelpClick();
            Assert.True(Wait(() => Me.ValourPoints == 50 && Me.LoyaltyPoints == 50), "no points");
            PanelManager.CloseAll();

            OpenAlliancePanel(0);
            Block(4);
            Opened<AllianceMarketMainMenuPanel>();
            Block(17);
            Opened<AllianceCatalogPanel>();
            // Item 40 is ordered from the catalog.
            All<AllianceMarketItem>(PanelManager.Instance.ActivePanel).Single(i => i.Item.Id == 40).Order();
            var order = OrderBlock();
            // Minus on a cleared amount gives one, not minus one.
            Call(order, "ClearInput");
            Call(order, "MinusClick");
            Assert.Equal("1", order.GetType().GetProperty("SelectedItemsText").GetValue(order));
            // The amount is set to 1 through the non-public property before ordering.
            Set(order, "SelectedItemsNumber", 1);
            Call(order, "Order");
            Assert.True(Wait(() => Me.AllianceMarketItems.ContainsKey(40) && Me.AllianceMarketItems[40].Count == 1), "not ordered");
            // The order used all 50 valour points.
            Assert.Equal(0, Me.ValourPoints);
            PanelManager.Back();

            Block(16);
            Opened<AllianceMarketPanel>();
            Shown<AllianceMarketItem>().Buy();
            var buy = OrderBlock();
            Set(buy, "SelectedItemsNumber", 1);
            Call(buy, "Buy");
            Assert.True(Wait(() => Me.Items.ContainsKey(40) && Me.Items[40].Count == 1), "not bought");
            // Buying takes the one ordered item out of the alliance stock and into the user's
            // items.
            Assert.Equal(0, Me.AllianceMarketItems[40].Count);
            // The purchase used all 50 loyalty points.
            Assert.Equal(0, Me.LoyaltyPoints);
            PanelManager.Back();

            Block(18);
            var history = Opened<AllianceMarketHistoryPanel>();
            // The history holds two entries: the order and the purchase.
            Assert.True(Wait(() => All<DynamicControl>(history).Count(c => c.GetType().Name == "AllianceMarketHistoryItem") == 2), "history not read");
            Assert.Equal(2, Me.AllianceMarketHistoryCount);
        });
    }

    [Fact]
    public void TheMarketRefusesAnOrderBeyondTheValourPoints()
    {
        Game(() =>
        {
            // No help was given in this test, so the user has no valour points to pay with.
            JoinRavens();
            Block(4);
            Opened<AllianceMarketMainMenuPanel>();
            Block(17);
            Opened<AllianceCatalogPanel>();
            All<AllianceMarketItem>(PanelManager.Instance.ActivePanel).Single(i => i.Item.Id == 40).Order();
            var order = OrderBlock();
            Set(order, "SelectedItemsNumber", 1);
            Call(order, "Order");
            Assert.Equal(Language.Message.NotEnoughPointsOfValorForMakingOrder, Alert());
            Start.Run(0.5);
            // The refused order never reached the alliance's stock.
            Assert.False(Me.AllianceMarketItems.ContainsKey(40));
        });
    }
}
