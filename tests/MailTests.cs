using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Mail from the program's start: private dialogs, reports and system mail in the mail panel, against
/// the game server stand-in's mailbox (a letter from the neighbour, one report of each kind and a
/// system mail with an award).
/// </summary>
public class MailTests
{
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
    /// Opens the mail panel as the main screen's mail button does and selects the tab.
    /// </summary>
    private static MailPanel OpenMail(int tab)
    {
        PanelManager.OpenMails();
        Assert.True(Wait(() => PanelManager.Instance.ActivePanel is MailPanel && !PanelManager.Instance.IsPanelOpening));
        var panel = (MailPanel)PanelManager.Instance.ActivePanel;
        var tabs = Find<TabControl>(panel);
        tabs.SetSelectedIndex(tab);
        Start.Run(0.2);
        return panel;
    }

    /// <summary>
    /// The rows of the list of type TList once the list has received them.
    /// </summary>
    private static List<TItem> Rows<TList, TItem>(MailPanel panel, int count) where TList : MailList where TItem : MailListItem
    {
        Assert.True(Wait(() => All<TItem>(Find<TList>(panel)).Count() >= count), typeof(TList).Name + " got no rows");
        return All<TItem>(Find<TList>(panel)).ToList();
    }

    [Fact]
    public void PrivateMailListedOpenedReadAnsweredAndRemoved()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(1, user.PrivateCount);
            Assert.Equal(1, user.PrivateUnreadCount);

            var panel = OpenMail(0);
            var row = Rows<PrivateMailList, PrivateMailListItem>(panel, 1).Single();
            Assert.StartsWith("Sigrid", row.Nickname);
            Assert.Equal("Skal, neighbour!", row.LastMessage);
            Assert.True(row.Unread);
            Assert.True(row.IsInMessage);

            // Opening the dialog loads its messages (LoadDialog), which reads it on the server.
            row.Click();
            var dialog = Find<PrivateMailDialog>(panel);
            Assert.NotNull(dialog);
            Assert.True(Wait(() => All<MailMessageBlock>(dialog).Any()));
            Assert.Equal("Skal, neighbour!", All<MailMessageBlock>(dialog).Single().Message);
            Assert.True(Wait(() => user.PrivateUnreadCount == 0));
            Assert.Equal(0, Find<TabControl>(panel).GetTabButton(0).Counter);

            // The answer goes through the dialog's input (SendMessage) and comes back as the dialog's update.
            var input = Find<MailInputFieldControl>(dialog);
            input.CurrentText = "  Skal!  ";
            input.SendClicked();
            Assert.True(Wait(() => All<MailMessageBlock>(dialog).Count() == 2));
            Assert.True(Wait(() => row.LastMessage == "Skal!"));
            Assert.False(row.IsInMessage);

            // Back to the list, then the dialog removed through the plugin.
            Assert.True(panel.Back());
            Core.Server.Mail.RemoveKeys(MailGroup.Private, new List<int> { row.Mail.Key });
            Assert.True(Wait(() => user.PrivateCount == 0));
        });
    }

    [Fact]
    public void ReportsListedOpenedWithDetailsReadAndRemoved()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(5, user.BattleCount);
            Assert.Equal(5, user.BattleUnreadCount);

            var panel = OpenMail(1);
            var rows = Rows<ReportMailList, ReportMailListItem>(panel, 5);
            var types = rows.Select(r => ((Data.ReportMailData)r.Mail).Type).ToList();
            Assert.Equal(new[] { MailType.AttackFail, MailType.Reinforce, MailType.Support, MailType.Battle, MailType.Battle }, types);
            Assert.All(rows, r => Assert.True(r.Unread));

            // Each report opened: it is loaded whole (LoadMail), read, and its blocks shown.
            var content = Find<ReportMailContent>(panel);
            foreach (var row in rows)
            {
                row.Click();
                var dialog = Find<ReportMailDialog>(content);
                Assert.True(Wait(() => ((Data.ReportMailData)dialog.MailData).IsFull), "report " + row.Mail.Type + " not loaded");
                Start.Run(0.1);
                Assert.False(string.IsNullOrEmpty(dialog.PanelCaption), "no caption for " + row.Mail.Type);
                // The resources received: each resource's amount.
                if (row.Mail.Type == MailType.Support)
                    Assert.Equal(new[] { "+300", "+200" }, All<ReportResourceItem>(dialog).Select(i => i.Count));
                // The player's own attack: the player, its attacker, is shown first and the defender after.
                var report = (Data.ReportMailData)dialog.MailData;
                if (report.Type == MailType.Battle && report.Battle.Type == BattleMailType.Attack)
                {
                    var users = All<ReportMailUser>(dialog);
                    Assert.Equal(user.Name, users[0].Nickname);
                    Assert.StartsWith("Sigrid", users[1].Nickname);
                }
                content.Back();
            }
            Assert.True(Wait(() => user.BattleUnreadCount == 0));

            // Removed from the open report's navigation: the next one is shown in its place.
            rows[0].Click();
            var opened = Find<ReportMailDialog>(content);
            Assert.True(Wait(() => ((Data.ReportMailData)opened.MailData).IsFull));
            Find<ReportMailNavigationBlock>(opened).RemoveClick();
            Assert.True(Wait(() => user.BattleCount == 4));
            Assert.Equal(4, All<ReportMailListItem>(Find<ReportMailList>(panel)).Count());
            Assert.Equal(rows[1].Mail.Key, opened.MailData.Key);
        });
    }

    [Fact]
    public void SystemMailListedOpenedAndItsAwardTaken()
    {
        Game(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(1, user.SystemUnreadCount);
            int money = user.Money;
            int wood = DataHelper.GetResourceCount(ResourceType.Wood);

            var panel = OpenMail(2);
            var row = Rows<SystemMailList, SystemMailListItem>(panel, 1).Single();
            Assert.True(row.Unread);
            // Its title and text, as the client's table has them for its type.
            int type = (int)SystemMailType.CompetitionRewardedUser;
            Assert.NotEmpty(row.Nickname);
            Assert.Equal((string)Language.Types_Of_System_Messages.Title[type], row.Nickname);
            Assert.Equal((string)Language.Types_Of_System_Messages.Message[type], row.LastMessage);
            row.Click();
            var dialog = Find<SystemMailDialog>(panel);
            Assert.Equal(row.Nickname, dialog.PanelCaption);
            Assert.Equal(2, All<CompetitionAwardsListItemControl>(dialog).Count());

            // Reading it takes the award: 50 money and 500 wood.
            Assert.True(Wait(() => user.Money == money + 50));
            Assert.True(DataHelper.GetResourceCount(ResourceType.Wood) >= wood + 500);
            Assert.Equal(0, user.SystemUnreadCount);
        });
    }

    [Fact]
    public void TheFirstLetterToAPlayerFromHisScreenShowsThere()
    {
        Game(() =>
        {
            // Sigrid's dialog removed: the next letter to her opens a new one.
            var row = Rows<PrivateMailList, PrivateMailListItem>(OpenMail(0), 1).Single();
            Core.Server.Mail.RemoveKeys(MailGroup.Private, new List<int> { row.Mail.Key });
            Assert.True(Wait(() => Core.Game.User.PrivateCount == 0));
            PanelManager.CloseAll();

            // Her card from her chat message, its message button: her screen on its mail tab.
            UnityEngine.Object.FindObjectOfType<ChatMiniPanel>().OpenChatClicked();
            All<BaseMessage>(All<CommonChatTab>(Opened<ChatPanel>()).Single()).Single(r => r.Name.StartsWith("Sigrid")).NameClick();
            Opened<ChatPlayerDialog>();
            var card = Shown<ChatPlayerInformationBlock>();
            Start.Run(0.5);
            card.SendMessage();
            Opened<EnemyPlayerPanel>();
            var list = Shown<EnemyMailMessageList>();
            var input = Shown<MailInputFieldControl>();
            input.CurrentText = "Skal, Sigrid!";
            input.SendClicked();
            Assert.True(Wait(() => All<MailMessageBlock>(list).Any()), "letter not shown");
            Assert.Equal("Skal, Sigrid!", All<MailMessageBlock>(list).Single().Message);
            Assert.Equal(1, Core.Game.User.PrivateCount);
        });
    }

    [Fact]
    public void EmptyMessagesAreNotSentAndAnUnknownReceiverIsWarnedOf()
    {
        Game(() =>
        {
            var panel = OpenMail(0);
            var row = Rows<PrivateMailList, PrivateMailListItem>(panel, 1).Single();
            row.Click();
            var dialog = Find<PrivateMailDialog>(panel);
            Assert.True(Wait(() => All<MailMessageBlock>(dialog).Any()));

            // Blank text is trimmed to nothing and never sent.
            var input = Find<MailInputFieldControl>(dialog);
            input.CurrentText = "   ";
            input.SendClicked();
            Start.Run(0.5);
            Assert.Single(All<MailMessageBlock>(dialog));
            Assert.Equal(1, ((Data.DialogMailData)row.Mail).MessageCount);

            // A letter to a player the server does not know comes back as UserWarning.UserNotFound.
            Core.Game.MailManager.SendMessage(424242, string.Empty, "anyone there?");
            Assert.True(Wait(() => PanelManager.Instance.ActivePanel is AlertDialog && !PanelManager.Instance.IsPanelOpening));
            Assert.Equal((string)Language.Message.Warnings[32], PanelManager.Instance.ActivePanel.Data.Get<string>("text"));
            Assert.Equal(1, Core.Game.User.PrivateCount);
        });
    }
}
