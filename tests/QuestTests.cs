using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Part quests: tasks, competitions, the daily login bonus and the tutorial, from the program's start
/// through the panels' actions.
/// </summary>
public class QuestTests
{
    /// <summary>
    /// Records the commands that wait for an answer: "act.tsa:Start", "act.tsa:Stop", "act.tsa:Error:1034".
    /// </summary>
    private static List<string> Record()
    {
        var log = new List<string>();
        Server.BasePlugin.Waiting += (command, type, error) => log.Add(command + ":" + type + (error != 0 ? ":" + error : ""));
        return log;
    }

    [Fact]
    public void ATaskIsActivatedSpedUpAndItsAwardTaken()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(3, user.Tasks.Count);
            PanelManager.OpenTasksPanel();
            var block = Open<TaskBlock>(b => b.Title == (string)Language.Tasks.Title[1]);

            block.ActivateTaskBtnClick();
            Assert.True(Start.Until(() => user.Tasks[1].Status == TaskStatus.Active, 5));
            Assert.InRange(user.Tasks[1].RemainingTime, 50, 60);
            Assert.Same(user.Tasks[1], Core.Game.TaskManager.activeTaskSimple);

            // Sped up with a speed-up item from the task's speed-up panel.
            block.SpeedUpBtnClick();
            Open<ResourceItem>(i => i.Item != null && i.Item.Id == 100).Use();
            Assert.True(Start.Until(() => user.Tasks[1].Status == TaskStatus.Completed, 5));
            Assert.Equal(1, user.Items[100].Count);
            PanelManager.Back();
            Assert.Null(Core.Game.TaskManager.activeTaskSimple);

            var popups = new List<Server.PopupEventData>();
            Core.Server.Popup.Popup += popups.Add;
            block = Open<TaskBlock>(b => b.Title == (string)Language.Tasks.Title[1]);
            block.TakeAwardBtnClick();
            Assert.True(Start.Until(() => !user.Tasks.ContainsKey(1), 5));
            Assert.Equal(1010, user.Money);
            // The pop-up of the presents received, with the task's money.
            Assert.True(Start.Until(() => popups.Count == 1, 5));
            Assert.True(popups[0].isPresentsInclude);
            Assert.Equal(10, popups[0].NotificationPresents[0].Value);
            Assert.Contains("Notifications 9", popups[0].NotificationText);
        });
    }

    [Fact]
    public void ASecondTaskOfAClassIsRefusedWhileOneRuns()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            var log = Record();
            Core.Server.Task.Activate(1, TaskClass.Simple);
            Assert.True(Start.Until(() => user.Tasks[1].Status == TaskStatus.Active, 5));

            Core.Server.Task.Activate(2, TaskClass.Simple);
            Assert.True(Start.Until(() => log.Contains("act.tsa:Error:1034"), 5));
            Assert.Equal(TaskStatus.Inactive, user.Tasks[2].Status);
            Assert.True(Core.Game.IsStarted);

            // A task's award before it is done is not offered: the task is still running.
            Assert.Equal(TaskStatus.Active, user.Tasks[1].Status);
        });
    }

    [Fact]
    public void TheCompetitionShowsItsInfoAndRating()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Assert.True(user.Competitions.ContainsKey(1));
            var opened = new List<CompetitionData>();
            Core.Server.Competitions.EventOpen += opened.Add;
            PanelManager.OpenEventInfoPanel(1);
            Assert.True(Start.Until(() => opened.Count == 1, 5));
            Assert.Equal(CompetitionStatus.Started, user.Competitions[1].CompetitionStatus);
            Assert.InRange(user.Competitions[1].RemainingTime, 1, 86400);

            var ratings = new List<CompetitionData>();
            Core.Server.Competitions.EventRating += ratings.Add;
            Core.Server.Competitions.GetRatingInfo(1, CompetitionLeagueType.League1, 0, 10);
            Assert.True(Start.Until(() => ratings.Count > 0, 5));
            Assert.Single(ratings[0].Members);
            Assert.Equal(user.Name, ratings[0].Members[0].User.Name);

            var log = Record();
            Core.Server.Competitions.GetOpenInfo(7);
            Assert.True(Start.Until(() => log.Contains("act.evo:Error:1069"), 5));
        });
    }

    [Fact]
    public void TheDailyLoginBonusIsTakenOnce()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(0, Core.Game.DailyBonusManager.DailyLoginBonusID);
            int wood = DataHelper.GetResourceCount(ResourceType.Wood);
            PanelManager.OpenDailyLoginBonusPanel();
            Open<DailyLoginBonusBlock>().Click();
            Assert.True(Start.Until(() => DataHelper.GetResourceCount(ResourceType.Wood) >= wood + 500, 5));
            Assert.Equal(-1, Core.Game.DailyBonusManager.DailyLoginBonusID);
        });
    }

    [Fact]
    public void ACompletedQuestIsListedWithItsAwardAndClosedForIt()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(QuestStatus.Completed, user.Quests.GetQuestStatus(1));
            // The tutorial starts when the city is loaded, on its first stage: quest 1's reward.
            Assert.True(Start.Until(() => TutorialManager.Instance.IsTutorialActive, 10));
            int wood = DataHelper.GetResourceCount(ResourceType.Wood);
            PanelManager.OpenQuestList();
            var item = Open<QuestListItem>(i => i.Quest.Id == 1 && i.ShowAwardButton);

            item.AwardClick();
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(1) == QuestStatus.Closed, 5));
            Assert.InRange(DataHelper.GetResourceCount(ResourceType.Wood), wood + 500, wood + 600);
            Assert.DoesNotContain(user.Quests.Completed, q => q.Id == 1);
        });
    }

    [Fact]
    public void TheNewsAreListedAndOneIsReadInItsDetails()
    {
        Play(() =>
        {
            PanelManager.OpenNews();
            var item = Open<NewsItemBlock>();
            Assert.Equal((string)Language.News.Title[0], item.Title);

            item.ItemClick();
            var details = Open<NewsDetailsDialog>();
            Assert.Equal(item.Title, details.Title);
            Assert.Equal((string)Language.News.Content[0], details.Content);
            Assert.True(((NewsPanel)PanelManager.Instance.ActivePanel).Back());
        });
    }
}
