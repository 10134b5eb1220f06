using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Chat, contacts, blacklist, profile, social sign-in and settings from the program's start. The game
/// server stand-in holds one other player, Sigrid (id 1001), whose greeting is in the public chat room.
/// </summary>
public class SocialTests
{
    private const int Sigrid = 1001;

    private static string Alert()
    {
        return Opened<AlertDialog>().Data.Get<string>("text");
    }

    private static void Yes()
    {
        Opened<AlertDialog>();
        Shown<AlertContentElements>().YesClick();
    }

    private static void Game(Action body)
    {
        var server = Start.Game();
        try
        {
            body();
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// The main screen's two-line chat preview.
    /// </summary>
    private static ChatMiniPanel Preview
    {
        get { return UnityEngine.Object.FindObjectOfType<ChatMiniPanel>(); }
    }

    /// <summary>
    /// Opens the chat panel from the main screen's chat preview.
    /// </summary>
    private static ChatPanel OpenChat()
    {
        Preview.OpenChatClicked();
        return Opened<ChatPanel>();
    }

    /// <summary>
    /// The message rows of the chat panel's tab of type T.
    /// </summary>
    private static List<BaseMessage> Rows<T>(ChatPanel chat) where T : BaseChatTab
    {
        return All<BaseMessage>(All<T>(chat).Single());
    }

    /// <summary>
    /// Opens Sigrid's card from her message row in the chat panel, as the row's name click does, and
    /// waits for her statistic; returns its block.
    /// </summary>
    private static ChatPlayerInformationBlock OpenSigridFromChat(ChatPanel chat = null)
    {
        chat = chat ?? OpenChat();
        Rows<CommonChatTab>(chat).Single(r => r.Name.StartsWith("Sigrid")).NameClick();
        Opened<ChatPlayerDialog>();
        var block = Shown<ChatPlayerInformationBlock>();
        Assert.Equal("Sigrid", block.PlayerName);
        Start.Run(0.5);
        return block;
    }

    [Fact]
    public void ChatRoomsShowMessagesSendThemAndOpenAPlayersCard()
    {
        Game(() =>
        {
            var manager = Core.Game.ChatManager;
            // The main screen's preview shows the last message, Sigrid's greeting.
            Assert.True(Wait(() => Preview.Message2Label.text.EndsWith("Hail, vikings of the kingdom![-]")));
            Assert.Contains("Sigrid", Preview.Message2Label.text);
            Assert.Equal(string.Empty, Preview.Message1Label.text);
            var chat = OpenChat();
            // The common room shows Sigrid's greeting; the alliance room, without an alliance, its warning.
            var greeting = Rows<CommonChatTab>(chat).Single();
            Assert.Equal("Sigrid: ", greeting.Name);
            Assert.EndsWith("Hail, vikings of the kingdom!", greeting.Message);
            All<ScrollableTabControl>(chat).Single().SetSelectedIndex(1);
            Assert.Equal(ChatRoomType.Alliance, manager.SelectedChat);
            Assert.Empty(All<ChatInputFieldControl>(All<AllianceChatTab>(chat).Single()));
            All<ScrollableTabControl>(chat).Single().SetSelectedIndex(0);
            Assert.Equal(ChatRoomType.Global, manager.SelectedChat);

            // Her card, opened from her name, copies her name into the input; sent, it arrives as a row.
            var card = OpenSigridFromChat(chat);
            card.CopyName();
            Assert.Same(chat, Opened<ChatPanel>());
            var input = All<ChatInputFieldControl>(chat).Single();
            Assert.Equal("Sigrid ", input.CurrentText);
            input.CurrentText += "skal!";
            input.SendClicked();
            Assert.Equal(string.Empty, input.CurrentText);
            Assert.True(Wait(() => Rows<CommonChatTab>(chat).Count == 2));
            Assert.EndsWith("Sigrid skal!", Rows<CommonChatTab>(chat).Last().Message);
            Assert.Equal(Core.Game.User.Name + ": ", Rows<CommonChatTab>(chat).Last().Name);
            Assert.Contains(manager.GetMessages(ChatRoomType.Global), m => m.UserId == Core.Game.User.Id);
            Assert.True(Wait(() => Preview.Message2Label.text.EndsWith("Sigrid skal![-]")));
            Assert.EndsWith("Hail, vikings of the kingdom![-]", Preview.Message1Label.text);

            // Blank text is not sent.
            input.CurrentText = "   ";
            input.SendClicked();
            Start.Run(0.5);
            Assert.Equal(2, manager.GetMessages(ChatRoomType.Global).Count);

            // Text holding "mp=" with no closing bracket of its own moves the preview on too: the
            // greeting leaves it, and the two lines differ.
            input.CurrentText = "temp=20";
            input.SendClicked();
            Assert.True(Wait(() => !Preview.Message1Label.text.EndsWith("Hail, vikings of the kingdom![-]")
                && Preview.Message1Label.text != Preview.Message2Label.text));

            // An input made for a public chat room with its id sends to that room.
            var room = new ChatInputFieldControl(ChatRoomType.PublicChatRoom, 7);
            room.CurrentText = "Hej";
            room.SendClicked();
            Assert.True(Wait(() => manager.GetMessages(ChatRoomType.PublicChatRoom, 7).Count == 1), "not in room 7");
        });
    }

    [Fact]
    public void AMapPointPickedFromTheBookmarksGoesIntoTheChatInputOnce()
    {
        Game(() =>
        {
            Core.Server.User.AddBookmark(new Point(121, 244, 1), BookmarkTypes.TYPE_GREEN, "wood", "wood here");
            Assert.True(Wait(() => Core.Game.User.Bookmarks.Count == 1));
            var chat = OpenChat();
            var input = All<ChatInputFieldControl>(chat).Single();

            // The bookmarks, closed without a pick, go back to the chat.
            input.AddMarkClick();
            Find<PanelCaptionControl>(Opened<BookmarksPanel>()).CloseClick();
            Assert.Same(chat, Opened<ChatPanel>());

            // Opened again, the picked point goes into the input once.
            input.AddMarkClick();
            Opened<BookmarksPanel>();
            Shown<BookmarkItem>().GoBtnClick();
            Assert.Same(chat, Opened<ChatPanel>());
            Assert.Equal("[mp=121:244:1]x: 121, y: 244[/mp] ", input.CurrentText);
        });
    }

    [Fact]
    public void AllianceChatRoomFollowsTheAllianceAndShowsItsMessages()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            var chat = OpenChat();
            var tab = All<AllianceChatTab>(chat).Single();
            All<ScrollableTabControl>(chat).Single().SetSelectedIndex(1);
            Assert.Empty(All<ChatInputFieldControl>(tab));

            // Founded while the chat is open, the alliance's room takes its header and input.
            Core.Server.Alliance.CreateAlliance("Sea Wolves", "SWF", "0;0;0;0", "We sail", "en");
            Assert.True(Wait(() => user.Alliance != null && user.AllianceMembers != null), "no alliance");
            var input = All<ChatInputFieldControl>(tab).Single();
            Assert.Equal("Sea Wolves", All<ChatAllianceHeader>(tab).Single().Name);

            input.CurrentText = "To the longships!";
            input.SendClicked();
            Assert.True(Wait(() => Rows<AllianceChatTab>(chat).Count == 1));
            var row = Rows<AllianceChatTab>(chat).Single();
            Assert.EndsWith("To the longships!", row.Message);
            // The founder's row bears the leader's rank badge.
            Assert.True(row.RankEnabled);
            Assert.Equal("number5", row.RankSprite);
            Assert.Single(Core.Game.ChatManager.GetMessages(ChatRoomType.Alliance));
            Assert.Single(Rows<CommonChatTab>(chat));
            // The preview follows the room chosen in the panel.
            Assert.True(Wait(() => Preview.Message2Label.text.EndsWith("To the longships![-]")));
        });
    }

    [Fact]
    public void ContactsAddedEditedListedAndDeleted()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            // Added with a comment from her player info, opened from her chat card.
            OpenSigridFromChat().OpenPlayerInfo();
            Opened<EnemyPlayerPanel>();
            Shown<StatsContactBlock>().AddContactClick();
            Opened<AddContactDialog>();
            var comment = Shown<AddContactUserCommentControl>();
            comment.CommentText = "neighbour";
            comment.SaveClick();
            Assert.True(Wait(() => user.Contacts.ContainsKey(Sigrid)));
            Assert.Equal("neighbour", user.Contacts[Sigrid].Description);

            // Deleted from her player info, after the question, and added again.
            var stats = Shown<StatsContactBlock>();
            Assert.True(Wait(() => stats.IsAddedContact));
            stats.RemoveContactClick();
            Yes();
            Assert.True(Wait(() => !user.Contacts.ContainsKey(Sigrid) && !stats.IsAddedContact));
            Core.Server.Contacts.AddContact(Sigrid, "Sigrid", "neighbour", string.Empty);
            Assert.True(Wait(() => user.Contacts.ContainsKey(Sigrid)));

            // Listed on the mail panel's contacts tab.
            PanelManager.OpenMails();
            var panel = Opened<MailPanel>();
            All<TabControl>(panel).First().SetSelectedIndex(3);
            var row = All<ContactsItem>(panel).Single();
            Assert.Equal("Sigrid", row.UserName);
            Assert.Equal("neighbour", row.Comment);

            // Edited from the contact's info dialog.
            row.MoreBtnClick();
            Opened<UserInfoDialog>();
            var edit = Shown<BlacklisrUserCommentControl>();
            edit.CommentText = "friend";
            edit.SaveClick();
            Assert.True(Wait(() => user.Contacts[Sigrid].Description == "friend"));

            // Deleted from the list: the checked rows, after the question.
            Assert.True(Wait(() => PanelManager.Instance.ActivePanel is MailPanel));
            row = All<ContactsItem>(panel).Single();
            row.CheckClick();
            All<ContactsBottomControl>(panel).Single().UnblockClick();
            Yes();
            Assert.True(Wait(() => !user.Contacts.ContainsKey(Sigrid)));
            Assert.Empty(All<ContactsItem>(panel));

            // Added again: she is listed and the "no contacts" placeholder is gone.
            Core.Server.Contacts.AddContact(Sigrid, "Sigrid", "neighbour", string.Empty);
            Assert.True(Wait(() => All<ContactsItem>(panel).Count == 1));
            Assert.Empty(All<NoBlock>(Find<ContactsContent>(panel)));
        });
    }

    [Fact]
    public void BlacklistAddedFromChatEditedListedAndRemoved()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            var card = OpenSigridFromChat();
            card.AddToBlackList();
            Opened<AddBlacklistUserDialog>();
            var comment = Shown<AddBlacklistUserCommentControl>();
            comment.CommentText = "spams";
            comment.SaveClick();
            Assert.True(Wait(() => user.BlacklistUsers.ContainsKey(Sigrid)));
            Assert.Equal("spams", user.BlacklistUsers[Sigrid].Description);

            PanelManager.CloseAll();
            PanelManager.OpenBlackList();
            var panel = Opened<BlackListPanel>();
            var row = All<BlackListItemControl>(panel).Single();
            Assert.Equal("spams", row.Comment);

            row.MoreBtnClick();
            Opened<UserInfoDialog>();
            var edit = Shown<BlacklisrUserCommentControl>();
            edit.CommentText = "spams a lot";
            edit.SaveClick();
            Assert.True(Wait(() => user.BlacklistUsers[Sigrid].Description == "spams a lot"));

            Opened<BlackListPanel>();
            All<BlackListItemControl>(panel).Single().CheckClick();
            Shown<BlackListBottomControl>().UnblockClick();
            Yes();
            Assert.True(Wait(() => !user.BlacklistUsers.ContainsKey(Sigrid)));
        });
    }

    /// <summary>
    /// Opens the internal panel type as the profile's buttons do and returns its block of the internal
    /// type; such blocks are driven by name (Set, Call), as their buttons call them.
    /// </summary>
    private static DynamicControl OpenInternal(string panel, string block)
    {
        var assembly = typeof(ChangePlayerNameBlockOld).Assembly;
        PanelManager.Instance.OpenPanel(assembly.GetType(panel), new PanelData());
        var type = assembly.GetType(block);
        DynamicControl control = null;
        Assert.True(Wait(() => !PanelManager.Instance.IsPanelOpening
            && (control = All<DynamicControl>(PanelManager.Instance.ActivePanel).FirstOrDefault(c => c.GetType() == type)) != null));
        return control;
    }

    private static void Set(DynamicControl control, string property, object value)
    {
        control.GetType().GetProperty(property).SetValue(control, value);
    }

    private static void Call(DynamicControl control, string method, params object[] args)
    {
        control.GetType().GetMethod(method).Invoke(control, args);
    }

    private static Action<string> OpenChangeName()
    {
        var block = OpenInternal("ChangePlayerNamePanel", "ChangePlayerNameBlock");
        return name =>
        {
            Set(block, "PlayerNameInput", name);
            Call(block, "Use");
        };
    }

    [Fact]
    public void PlayersNameAndAvatarChanged()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            Core.Server.Chat.SendMessage("Skal!", ChatRoomType.Global);
            Assert.True(Wait(() => Core.Game.ChatManager.GetMessages(ChatRoomType.Global).Any(m => m.UserId == user.Id)));
            // The player's first name and first avatar are free.
            var use = OpenChangeName();
            use("  Ragnar   Lodbrok ");
            Assert.True(Wait(() => user.Name == "Ragnar Lodbrok"));
            // The chat shows the new name on the player's messages.
            Assert.True(Wait(() => Core.Game.ChatManager.GetMessages(ChatRoomType.Global).Single(m => m.UserId == user.Id).FirstName == "Ragnar Lodbrok"));
            PanelManager.CloseAll();

            var avatars = OpenInternal("ChangePlayerAvatarPanel", "ChangePlayerAvatarBlock");
            Call(avatars, "AvatarClick", 3);
            Call(avatars, "Use");
            Assert.True(Wait(() => user.Avatar == "GUI/Avatars/avatar_3"));
            PanelManager.CloseAll();

            // The next ones take their item, here bought for the price its dialog shows.
            int money = user.Money;
            avatars = OpenInternal("ChangePlayerAvatarPanel", "ChangePlayerAvatarBlock");
            Call(avatars, "AvatarClick", 4);
            Call(avatars, "BuyAndUse");
            Assert.True(Wait(() => user.Avatar == "GUI/Avatars/avatar_4"));
            PanelManager.CloseAll();
            var rename = OpenInternal("ChangePlayerNamePanel", "ChangePlayerNameBlock");
            Set(rename, "PlayerNameInput", "Ivar");
            Call(rename, "BuyAndUse");
            Assert.True(Wait(() => user.Name == "Ivar"));
            Assert.Equal(money - DataHelper.GetItemInfo(ItemType.UserAvatar).RealMoney - DataHelper.GetItemInfo(ItemType.RenamePlayer).RealMoney, user.Money);
            PanelManager.CloseAll();

            // Without the rename item, its use is refused (UserError.ItemNotEnough).
            int error = 0;
            Core.Server.Error.Error += e => error = e;
            OpenChangeName()("Bjorn");
            Assert.True(Wait(() => error == (int)UserError.ItemNotEnough));
            Assert.Equal("Ivar", user.Name);
        });
    }

    [Fact]
    public void BadNamesAreRefusedBeforeAnythingIsSent()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            var name = user.Name;
            var use = OpenChangeName();

            use(name);
            Assert.Equal(Language.Message.YouHaventMadeAnyChangesToNameOfPlayer, Alert());
            PanelManager.Back();

            use("   ");
            Assert.Equal(Language.Message.YouHaveToEnterNewNameOfPlayer, Alert());
            PanelManager.Back();

            use("Bo");
            Assert.Equal(Language.Message.YouHaveToEnterAtLeast3Symbols, Alert());
            Start.Run(0.5);
            Assert.Equal(name, user.Name);
        });
    }

    [Fact]
    public void ProfileDeletedStartsAgainAsANewPlayer()
    {
        Game(() =>
        {
            int id = Core.Game.User.Id;
            PanelManager.DeleteUserProfile(1);
            Shown<DeleteProfileBlock_2>().ClickDeleteProfile();
            Assert.True(Wait(() => Core.Game.User != null && Core.Game.IsStarted && Core.Game.User.Id != id, 30));
            Start.Run(2);
            Assert.True(Core.Game.IsStarted);
            Assert.Equal("Viking" + Core.Game.User.Id, Core.Game.User.Name);
        });
    }

    [Fact]
    public void FacebookConnectReportsNotSignedIn()
    {
        Game(() =>
        {
            // The connect button asks the sign-in service, which reports not signed in: the failure alert.
            PanelManager.OpenFacebookDialog();
            Opened<FBConnectPanel>();
            Shown<FBNotConnectedContent>().ConnectBtnClick();
            Assert.Equal(Language.Message.FailedConnectionToFacebook, Alert());
            Assert.False(FB.IsLoggedIn);
            Assert.False(Ngui.gui.Waiting.SignVisible);
        });
    }

    [Fact]
    public void AcquaintanceScreenSetsNameAndAvatar()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            PanelManager.LetGetAcquainted();
            Opened<LetGetAcquaintedDialog>();
            var content = Shown<LetGetAcquaintedContent>();
            Assert.Equal(user.Name, content.PlayerNameInput);

            // Its Facebook button meets the same not-signed-in answer.
            content.FBClick();
            Assert.StartsWith(Language.Message.FailedConnectionToFacebook, Alert());
            PanelManager.Back();

            content.PlayerNameInput = "Freydis";
            content.IconClick(2);
            content.SaveClick();
            Assert.True(Wait(() => user.Name == "Freydis" && user.Avatar != null && user.Avatar.EndsWith("_2")));

            // Opened again, the avatar chosen is the one selected, so a save keeps it.
            PanelManager.LetGetAcquainted();
            Opened<LetGetAcquaintedDialog>();
            Assert.Equal(2, Shown<LetGetAcquaintedContent>().SelectedAvatar);
        });
    }

    [Fact]
    public void MeetAPlayerScreenSetsNameAndAvatarWithItsItemsAndRefusesABlankName()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            var name = user.Name;
            var block = OpenInternal("MeetPlayerPanel", "MeetPlayerBlock");

            Set(block, "PlayerNameInput", "  ");
            Call(block, "SaveBtnClick");
            Assert.Equal(Language.Message.YouHaveToEnterNewNameOfPlayer, Alert());
            PanelManager.Back();

            // A fresh player owns neither the rename nor the avatar item.
            Set(block, "PlayerNameInput", "Ivar");
            Call(block, "SaveBtnClick");
            Assert.NotEqual(Language.Message.YouHaveToEnterNewNameOfPlayer, Alert());
            Start.Run(0.5);
            Assert.Equal(name, user.Name);
            PanelManager.CloseAll();

            // With both items (the rename 10 and the avatar 43), both are saved.
            Core.Server.Item.BuyItem(10);
            Core.Server.Item.BuyItem(43);
            Assert.True(Wait(() => DataHelper.GetUserItem(ItemType.NamePlayerChange) != null && DataHelper.GetUserItem(ItemType.AvatarIconChange) != null));
            block = OpenInternal("MeetPlayerPanel", "MeetPlayerBlock");
            Set(block, "PlayerNameInput", "Ivar");
            block.GetType().GetMethod("AvatarClick").Invoke(block, new object[] { 2 });
            Call(block, "SaveBtnClick");
            Assert.True(Wait(() => user.Name == "Ivar" && user.Avatar == "GUI/Avatars/avatar_2"));
        });
    }

    [Fact]
    public void SoundAndMusicSwitchedInSettings()
    {
        Game(() =>
        {
            PanelManager.ShowSettings();
            Opened<SettingsPanel>();
            var settings = Shown<SettingsControl>();
            bool sound = SoundManager.IsSoundOn, music = SoundManager.IsMusicOn;
            settings.ClickSound();
            settings.ClickMusic();
            Assert.Equal(!sound, SoundManager.IsSoundOn);
            Assert.Equal(!music, SoundManager.IsMusicOn);
            Assert.Equal(!sound, settings.IsSoundOn);
        });
    }

    [Fact]
    public void APlayerAlreadyInContactsOrBlacklistIsRefused()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            Core.Server.Contacts.AddContact(Sigrid, "Sigrid", "first", string.Empty);
            Assert.True(Wait(() => user.Contacts.ContainsKey(Sigrid)));
            Core.Server.Contacts.AddContact(Sigrid, "Sigrid", "again", string.Empty);
            Assert.Equal((string)Language.Message.Warnings[44], Alert());
            Assert.Equal("first", user.Contacts[Sigrid].Description);
            PanelManager.Back();

            Core.Server.BlackList.AddBlackuser(Sigrid, "Sigrid", "first", string.Empty);
            Assert.True(Wait(() => user.BlacklistUsers.ContainsKey(Sigrid)));
            Core.Server.BlackList.AddBlackuser(Sigrid, "Sigrid", "again", string.Empty);
            Assert.Equal((string)Language.Message.Warnings[47], Alert());
            Assert.Equal("first", user.BlacklistUsers[Sigrid].Description);
        });
    }
}
