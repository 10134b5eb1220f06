using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Part quests: quests, tasks, competitions, the castle's statistics, the daily login bonus, achievements,
/// news and the tutorial, from the program's start through the panels' actions.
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
            block.ExpandClick();
            Assert.Equal("[DCA563]" + Language.Common.Gold + "[-]", Open<TaskAwardBonusBlock>().Title);

            block.ActivateTaskBtnClick();
            Assert.True(Start.Until(() => user.Tasks[1].Status == TaskStatus.Active, 5));
            Assert.InRange(user.Tasks[1].RemainingTime, 50, 60);
            Assert.Same(user.Tasks[1], Core.Game.TaskManager.activeTaskSimple);

            // Sped up with a speed-up item from the task's speed-up panel, bought for its price.
            block.SpeedUpBtnClick();
            Open<ResourceItem>(i => i.Item != null && i.Item.Id == 100).BuyAndUse();
            Assert.True(Start.Until(() => user.Tasks[1].Status == TaskStatus.Completed, 5));
            Assert.Equal(1000 - DataHelper.GetItemInfo(100).RealMoney, user.Money);
            PanelManager.Back();
            Assert.Null(Core.Game.TaskManager.activeTaskSimple);

            var popups = new List<Server.PopupEventData>();
            Core.Server.Popup.Popup += popups.Add;
            block = Open<TaskBlock>(b => b.Title == (string)Language.Tasks.Title[1]);
            block.TakeAwardBtnClick();
            Assert.True(Start.Until(() => !user.Tasks.ContainsKey(1), 5));
            Assert.Equal(1010 - DataHelper.GetItemInfo(100).RealMoney, user.Money);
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

            PanelManager.OpenTasksPanel();
            // The second task's block, beside the running one: its activation is refused.
            Open<TaskBlock>(b => b.Title == (string)Language.Tasks.Title[2]).ActivateTaskBtnClick();
            Assert.True(Start.Until(() => log.Contains("act.tsa:Error:1034"), 5));
            Assert.Equal(TaskStatus.Inactive, user.Tasks[2].Status);
            Assert.True(Core.Game.IsStarted);

            // A task's award before it is done is not offered: the task is still running.
            Assert.Equal(TaskStatus.Active, user.Tasks[1].Status);
        });
    }

    [Fact]
    public void TheCompetitionShowsItsInfoAwardsRatingAndMembers()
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

            // Its awards: the money of each checkpoint.
            var awards = new List<CompetitionAwardsListItemControl>();
            Assert.True(Start.Until(() =>
            {
                awards.Clear();
                FindAll(PanelManager.Instance.ActivePanel, (CompetitionAwardsListItemControl a) => true, awards);
                return awards.Count > 0;
            }, 5));
            Assert.Contains(Language.Common.Gold, awards[0].Title);
            Assert.Equal("[8E0802]+10[-]", awards[0].Count);

            // Its rating tab: the league's members, the user first.
            Open<TabControl>().GetTabButton(1).Click();
            var row = Open<CompetitionRatingItemsList>();
            Assert.Equal(user.Name, row.Nickname);
            Assert.Equal("1", row.PlaceValue);
            Assert.Equal("0", row.Rating);
            // Another league's tab: its rating, with nobody in it.
            var rating = Record();
            Open<CompetitionLeaguesListControl>().League2Clicked();
            Assert.True(Start.Until(() => rating.Contains("act.evr:Stop"), 5));
            Assert.Null(Find<CompetitionRatingItemsList>(PanelManager.Instance.ActivePanel));
            Assert.True(Core.Game.IsStarted);

            // The members' points, as the achievements block's details button opens them.
            var data = new PanelData();
            data.Set("timerId", 1);
            PanelManager.Instance.OpenPanel(typeof(CompetitionAllianceMembersPanel), data);
            Assert.Equal(user.Name, Open<CompetitionAllianceMemberControl>().Nickname);

            var log = Record();
            Core.Server.Competitions.GetOpenInfo(7);
            Assert.True(Start.Until(() => log.Contains("act.evo:Error:1069"), 5));

            // The competition still open, the system mail of its award shows the award's two presents.
            Assert.NotNull(user.CompetitionOpened);
            Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening, 5));
            PanelManager.OpenMails();
            Find<TabControl>(Opened<MailPanel>()).SetSelectedIndex(2);
            Open<SystemMailListItem>().Click();
            Assert.Equal(2, All<CompetitionAwardsListItemControl>(Open<SystemMailDialog>()).Count);
        });
    }

    [Fact]
    public void TheCastlesWarAndPowerStatisticsShowTheUsersFigures()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Core.Server.Quest.Close(1);
            Assert.True(Start.Until(() => user.QuestPower == 10, 5));
            // The reinforcements' figures as a server that counts battles would send them.
            Core.Game.EnemyManager.StatisticReceived += s =>
            {
                s.Statistics[Braredex.Vikings.Server.API.StatisticType.KilledEnemyForcesByReinforcements] = 30;
                s.Statistics[Braredex.Vikings.Server.API.StatisticType.LostForcesOfReinforcements] = 12;
            };
            PanelManager.OpenBuildingPanel(user.CurrentCity.Buildings[1], 2);
            // The user's statistics as the server counts them: the units trained, no battles (no ratio).
            Open<TownWarStatisticsItem>().Click();
            var rows = new List<DetailTownStatisticsItem>();
            Assert.True(Start.Until(() =>
            {
                rows.Clear();
                FindAll(PanelManager.Instance.ActivePanel, (DetailTownStatisticsItem r) => true, rows);
                return rows.Count > 0;
            }, 5));
            Func<string, string> value = caption => rows.Find(r => r.ItemCaption == caption).ItemValue;
            int units = 0;
            foreach (var n in user.CurrentCity.Units.Values)
                units += n.Count;
            Assert.Equal(Helper.FormatNumberWithSeparator(units, 0, ","), value(Language.Stronghold_Statistics_Common_Screen.TrainedWarriors));
            Assert.Equal("0", value(Language.Stronghold_Statistics_Common_Screen.Wins));
            Assert.Equal("-", value(Language.Stronghold_Statistics_Common_Screen.RatioWinsDefeats));

            // Back to the list, then the power's page: its total the sum of its parts, the closed quest's 10 among them.
            var content = Open<TownStatisticsContent>();
            Assert.True(content.Back());
            Open<TownOtherStatisticsItem>().Click();
            rows.Clear();
            FindAll(PanelManager.Instance.ActivePanel, (DetailTownStatisticsItem r) => true, rows);
            var power = Language.Stronghold_Statistics_Power_Screen;
            Func<string, int> part = caption => int.Parse(value(caption).Replace(",", ""));
            Assert.Equal(10, part(power.Quests));
            Assert.Equal(part(power.TotalPower), part(power.Buildings) + part(power.Forces) + part(power.Researches) + part(power.Hero) + 10);

            // The reinforcements' page: kills over losses, 30 / 12, with two decimals.
            Assert.True(content.Back());
            Open<TownWarStatisticsItem>(i => i.TitleLabel == Language.Common.Reinforcement).Click();
            rows.Clear();
            FindAll(PanelManager.Instance.ActivePanel, (DetailTownStatisticsItem r) => true, rows);
            Assert.Equal("2.50", value(Language.Stronghold_Statistics_Reinforcements_Screen.RatioOfKillsLossesInReinforcements));
        });
    }

    [Fact]
    public void TheDailyLoginBonusIsTakenOnce()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            Assert.Equal(0, Core.Game.DailyBonusManager.DailyLoginBonusID);
            int wood = DataHelper.GetResourceCount(ResourceType.Wood), speedUps = user.Items[100].Count;
            PanelManager.OpenDailyLoginBonusPanel();
            Open<DailyLoginBonusBlock>().Click();
            // The first day's award: 500 wood and a 1-minute speed-up.
            Assert.True(Start.Until(() => DataHelper.GetResourceCount(ResourceType.Wood) >= wood + 500, 5));
            Assert.True(Start.Until(() => user.Items[100].Count == speedUps + 1, 5));
            Assert.Equal(-1, Core.Game.DailyBonusManager.DailyLoginBonusID);

            // Asked again: refused, the award is given once a day.
            var log = Record();
            Core.Server.Game.DailyLognBonusGetAward();
            Assert.True(Start.Until(() => log.Contains("act.dlo:Error"), 5));
            Assert.Equal(-1, Core.Game.DailyBonusManager.DailyLoginBonusID);
        });
    }

    [Fact]
    public void AnAchievementWonWhileNotSignedInOffersTheSignInAndKeepsItsDialog()
    {
        var server = Start.Game();
        try
        {
            Assert.True(Start.Shown());
            var user = Core.Game.User;
            // Progress short of won, not signed in: nothing is shown.
            GameServer.Pushes.Achievement(server, user.Id, 1, "achievement_0", 50, 0);
            Start.Run(1);
            Assert.Null(PanelManager.Instance.ActivePanel);

            // Won: the dialog that offers to sign in, with its texts and the achievement's name.
            GameServer.Pushes.Achievement(server, user.Id, 1, "achievement_0", 100, 50);
            Assert.True(Start.Until(() => PanelManager.Instance.ActivePanel != null && !PanelManager.Instance.IsPanelOpening, 5));
            var dialog = PanelManager.Instance.ActivePanel;
            Assert.Equal("AchievementUnlockedButNotSigned", dialog.GetType().Name);
            var content = new List<DynamicControl>();
            FindAll(dialog, (DynamicControl c) => c.GetType().Name == "AchievementUnlockedContent", content);
            var type = content[0].GetType();
            Assert.Equal("Player got achievment \"Achievements name 0\"", type.GetProperty("GoogleTitleLabel").GetValue(content[0]));
            Assert.Equal(Language.GooglePlay_Dialog.ConnectToGP_Text, type.GetProperty("GoogleInfoLabel").GetValue(content[0]));
            Assert.Equal(Language.GooglePlay_Dialog.ConnectBtn, type.GetProperty("ConnectBtnLabel").GetValue(content[0]));

            // Connect: the sign-in stand-in says not signed in, so the dialog stays and no sign-in is kept.
            type.GetMethod("ConnectBtnClick").Invoke(content[0], null);
            Start.Run(0.5);
            Assert.Same(dialog, PanelManager.Instance.ActivePanel);
            Assert.Equal(string.Empty, UnityEngine.PlayerPrefs.GetString("GoogleSignIn"));
        }
        finally
        {
            PanelManager.CloseAll();
            server.Stop();
        }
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
            var at = DateTime.Now;
            int wood = Count(ResourceType.Wood, at);
            PanelManager.OpenQuestList();
            var item = Open<QuestListItem>(i => i.Quest.Id == 1 && i.ShowAwardButton);

            // Listed under its headings: done, recommended, then by category.
            var headings = new List<QuestListCategory>();
            FindAll(PanelManager.Instance.ActivePanel, (QuestListCategory c) => true, headings);
            Assert.Equal(Language.Quests_Dialog.Done, headings[0].Text);
            Assert.Equal(Language.Quests_Dialog.Recommended, headings[1].Text);

            item.AwardClick();
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(1) == QuestStatus.Closed, 5));
            Moved(ResourceType.Wood, wood, at, 500);
            // Its 50 experience, the hero's on the top panel.
            Assert.True(Start.Until(() => Ngui.gui.UpPanel.ExpText.StartsWith("50/"), 5));
            Assert.DoesNotContain(user.Quests.Completed, q => q.Id == 1);

            // Another quest opened from the list: its details, and the click's statistics sent.
            var log = Record();
            Assert.True(Start.Until(() => !Helper.IsWaitCoroutine("QuestListPanel.QuestManagerOnChanged"), 5));
            Open<QuestListItem>(i => i.Quest.Id == 2).QuestClick();
            var details = Open<QuestDescriptionBlock>();
            Assert.Equal(Helper.LocalizedToNGUIString((string)Language.Quests.Quests_Description[2]), details.Description);
            Assert.Contains("bit.qps:Stop", log);

            // The client's own word closes a quest too (as the tutorial's last stages do).
            Core.Server.Quest.ClientClose(3);
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(3) == QuestStatus.Closed, 5));

            // A quest not completed is refused its award.
            Core.Server.Quest.Close(4);
            Assert.True(Start.Until(() => log.Contains("act.qsc:Error"), 5));
            Assert.NotEqual(QuestStatus.Closed, user.Quests.GetQuestStatus(4));
        });
    }

    /// <summary>
    /// A finger's tap on the tutorial's overlay, over the object it points at: the overlay hands it on.
    /// </summary>
    private static void Tap()
    {
        var target = Ngui.gui.InputBlockerPanel.TargetObject;
        var widget = target.GetComponent<UIWidget>();
        // A widget by the GUI camera, an object of the city's map by the map camera.
        UnityEngine.Vector3 at = widget != null ? (UnityEngine.Vector3)TutorialHelper.GetViewportPosFromWidget(widget)
            : UnityEngine.Camera.main.WorldToViewportPoint(target.transform.position);
        TapAt(new UnityEngine.Vector2(at.x * UnityEngine.Screen.width, at.y * UnityEngine.Screen.height));
    }

    private static void TapAt(UnityEngine.Vector2 position)
    {
        UnityEngine.Input.touches = new[] { new UnityEngine.Touch { position = position } };
        Ngui.gui.InputBlockerPanel.ScrollBlocker.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
        UnityEngine.Input.touches = new UnityEngine.Touch[0];
    }

    [Fact]
    public void TheTutorialLeadsThroughItsFirstStagesToTheAcademysResearches()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            var blocker = Ngui.gui.InputBlockerPanel;
            // The first stage (quest 1 completed): the spot on the left panel's quest button.
            Assert.True(Start.Until(() => blocker.TargetObject != null, 10));
            Assert.True(TutorialManager.Instance.IsTutorialActive);
            Assert.Same(Ngui.gui.LeftPanel.QuestButtonGameObject, blocker.TargetObject);
            Assert.True(blocker.SpotVisible && blocker.ArrowVisible && !blocker.TutorialDialogVisible);
            // A tap beside the spot is dropped.
            TapAt(new UnityEngine.Vector2(1, 1));
            Start.Run(0.5);
            Assert.Null(PanelManager.Instance.ActivePanel);

            Tap();
            var item = Open<QuestListItem>(i => i.Quest.Id == 1);
            Assert.True(Start.Until(() => item.AwardButtonGameObject != null && blocker.TargetObject == item.AwardButtonGameObject, 5));
            Tap();
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(1) == QuestStatus.Closed, 5));
            // Then its dialog, typed out, with its continue button.
            Assert.True(blocker.TutorialDialogVisible && !blocker.SpotVisible);
            var text = blocker.NextButtonGameObject.transform.parent.Find("Description").GetComponent<UILabel>();
            Assert.True(Start.Until(() => text.text == Language.Tutorial.N2_23CompleteRecommendedQuests, 5));
            Assert.Equal(Language.Common.GoOn, blocker.NextButtonGameObject.GetComponentInChildren<UILabel>().text);

            // Continue: the next stage (the lumber mill's quest 2) points at its quest in the list.
            blocker.NextButtonGameObject.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            var next = Open<QuestListItem>(i => i.Quest.Id == 2);
            Assert.True(Start.Until(() => blocker.TargetObject == next.UIWidget.gameObject, 5));
            Assert.True(blocker.SpotVisible && !blocker.TutorialDialogVisible);
            Assert.True(TutorialManager.Instance.IsTutorialActive);

            // Its details, then their take-quest button: the quest is taken (its statistics sent) and the panels close.
            Tap();
            var award = Open<QuestAwardBlock>();
            Assert.True(Start.Until(() => blocker.TargetObject != null && blocker.TargetObject == award.TakeQuestButtonGameObject, 5));
            var log = Record();
            Tap();
            Assert.True(Start.Until(() => log.Contains("bit.qps:Stop"), 5));
            Assert.Null(PanelManager.Instance.ActivePanel);

            // The camera goes to the free resource placement; a tap there opens the buildings' store.
            Assert.True(Start.Until(() => blocker.TargetObject != null && blocker.TargetObject.GetComponent<CellView>() != null, 10));
            var cell = blocker.TargetObject.GetComponent<CellView>();
            // One of the two free ones (14, 15), picked at random.
            Assert.InRange(cell.PlacementId, 14, 15);
            Tap();
            var store = Open<BuildingsStoreItem>(i => i.Building.Type == DictionaryInfo.BuildingType.Wood);
            Assert.True(Start.Until(() => blocker.TargetObject == store.UIWidget.gameObject, 5));
            Tap();
            var improve = Open<BuildingImproveBlock>();
            Assert.True(Start.Until(() => blocker.TargetObject == improve.ImproveButtonGameObject, 5));
            Assert.NotNull(blocker.FakeAction);
            // The tutorial's own build: the lumber mill on the placement, then its building panel.
            Tap();
            Assert.True(Start.Until(() => user.CurrentCity.BuildingsQueue.Count == 1, 5));
            Assert.Equal(DictionaryInfo.BuildingType.Wood, DataHelper.GetBuildingByPlacementId(cell.PlacementId, user.CurrentCity.Id).Building.Type);
            // Its progress in its panel, and the tutorial's word on the free speed-up.
            var progress = Open<BuildingProgressBlock>();
            Assert.True(Start.Until(() => blocker.TutorialDialogVisible, 5));
            Assert.True(Start.Until(() => text.text == Language.Tutorial.N3_14SpeedUpLumberConstructionForFree, 5));
            blocker.NextButtonGameObject.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            Assert.True(Start.Until(() => blocker.TargetObject == progress.FreeBoostGameObject, 5));
            Tap();
            Assert.True(Start.Until(() => user.CurrentCity.BuildingsQueue.Count == 0, 5));

            // Built, quest 2 is complete: back to the quest button, then its award in the list.
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(2) == QuestStatus.Completed, 5));
            Assert.True(Start.Until(() => blocker.TargetObject == Ngui.gui.LeftPanel.QuestButtonGameObject, 5));
            Tap();
            item = Open<QuestListItem>(i => i.Quest.Id == 2);
            Assert.True(Start.Until(() => item.AwardButtonGameObject != null && blocker.TargetObject == item.AwardButtonGameObject, 5));
            int money = user.Money;
            Tap();
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(2) == QuestStatus.Closed, 5));
            // Its award: 5 gold.
            Assert.True(Start.Until(() => user.Money == money + 5, 5));
            Assert.True(Start.Until(() => text.text == Language.Tutorial.N3_23ComplimentNowThereIsLumber, 5));
            blocker.NextButtonGameObject.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);

            // The next stage, the academy's research (quest 347): its quest in the list, taken.
            var research = Open<QuestListItem>(i => i.Quest.Id == 347);
            Assert.True(Start.Until(() => blocker.TargetObject == research.UIWidget.gameObject, 5));
            Tap();
            award = Open<QuestAwardBlock>();
            Assert.True(Start.Until(() => blocker.TargetObject == award.TakeQuestButtonGameObject, 5));
            Tap();
            // The word on researches, then the spot on the academy, whose tap opens its researches.
            Assert.True(Start.Until(() => text.text == Language.Tutorial.N4_7AdvantagesOfResearches, 5));
            blocker.NextButtonGameObject.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            Assert.True(Start.Until(() => blocker.TargetObject != null && blocker.TargetObject.GetComponent<BuildingView>() != null, 10));
            Assert.Equal(DictionaryInfo.BuildingType.Academy, blocker.TargetObject.GetComponent<BuildingView>().Building.Building.Type);
            Tap();
            // The spot on the economy class (FastWork's), whose tap opens its tree at the FastWork research.
            var economy = Open<ResearchClassListItem>(i => i.Class == ResearchClass.Economy);
            Assert.True(Start.Until(() => blocker.TargetObject == economy.UIWidget.gameObject, 5));
            Tap();
            Assert.True(Start.Until(() => blocker.TargetObject != null && blocker.TargetObject.GetComponent<ResearchContextBinding>() != null, 5));
            Assert.Equal(ResearchType.FastWork, blocker.TargetObject.GetComponent<ResearchContextBinding>().ResearchType);
            // Its details, then their start button: the research is queued.
            Tap();
            var improve2 = Open<ResearchImproveBlock>();
            Assert.True(Start.Until(() => blocker.TargetObject == improve2.ImproveButtonGameObject, 5));
            Tap();
            Assert.True(Start.Until(() => user.ResearchQueue.Count == 1, 5));
            // Then its free speed-up in the progress block: the research is learned.
            var researchProgress = Open<ResearchProgressBlock>();
            Assert.True(Start.Until(() => blocker.TargetObject == researchProgress.FreeBoostGameObject, 5));
            Tap();
            Assert.True(Start.Until(() => user.ResearchQueue.Count == 0, 5));
            Assert.Equal(1, DataHelper.GetUserResearchLevel(ResearchType.FastWork));

            // Quest 347 is complete: the quest button, then its award, which ends the stage.
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(347) == QuestStatus.Completed, 5));
            Assert.True(Start.Until(() => blocker.TargetObject == Ngui.gui.LeftPanel.QuestButtonGameObject, 5));
            Tap();
            item = Open<QuestListItem>(i => i.Quest.Id == 347);
            Assert.True(Start.Until(() => item.AwardButtonGameObject != null && blocker.TargetObject == item.AwardButtonGameObject, 5));
            Tap();
            Assert.True(Start.Until(() => user.Quests.GetQuestStatus(347) == QuestStatus.Closed, 5));
            // The stage is done: the next one (the quarry's quest 3) points at its quest in the list.
            var quarry = Open<QuestListItem>(i => i.Quest.Id == 3);
            Assert.True(Start.Until(() => blocker.TargetObject == quarry.UIWidget.gameObject, 5));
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
