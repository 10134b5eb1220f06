/*
 * Drives the game client end to end: each test runs inside Play, which starts the game and then
 * stops the returned server. Tests open panels through PanelManager or by clicking controls, then
 * poll frames with Open and Waits until the UI or the user's state in Core.Game shows the result,
 * each poll with a limit of 5. Every test starts from the same state, so some counts recur: 1000
 * money, 8 of Material1 and 4 of Material2 in the first class, and one stored armour. Tree, Tile
 * and Input find UI nodes, and Materials builds the material list that CraftArmor takes.
 */
using System;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Part hero: research, hero and forge, from the program's start through the panels' actions.
/// </summary>
public class HeroTests
{
    /// <summary>
    /// Starts the game, runs the test and stops the server.
    /// </summary>
    private static void Play(Action test)
    {
        var server = Start.Game(60);
        // The finally block stops the server even when an assertion inside the test throws, so a
        // failing test does not leave a running server behind for the next one.
        try
        {
            test();
        }
        finally
        {
            server.Stop();
        }
    }

    /// <summary>
    /// Builds a text tree of type names for failure messages, indenting two spaces per depth, so a
    /// failed Open shows what the active panel really holds.
    /// </summary>
    private static string Dump(DynamicControl c, string indent = "")
    {
        var sb = new System.Text.StringBuilder(indent + c.GetType().Name + "\n");
        // Child indices are walked from zero until GetChild returns null, so a null child in the
        // middle would end the listing there.
        for (int i = 0; c.GetChild(i) != null; i++)
            sb.Append(Dump(c.GetChild(i), indent + "  "));
        return sb.ToString();
    }

    /// <summary>
    /// Runs frames until a panel of type T is the active one and returns the first T control in it.
    /// </summary>
    private static T Open<T>() where T : DynamicControl
    {
        T control = null;
        // The condition also assigns control as a side effect: the lambda captures the local, so
        // the T found on the successful frame is the one returned. It waits until the panel has
        // finished opening, because a panel that is still opening may not have its children yet.
        // On a timeout, the message names T and dumps the active panel, or says "none".
        Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening && PanelManager.Instance.ActivePanel != null && (control = Find<T>(PanelManager.Instance.ActivePanel)) != null, 5), typeof(T).Name + " not shown in " + (PanelManager.Instance.ActivePanel == null ? "none" : Dump(PanelManager.Instance.ActivePanel)));
        return control;
    }

    /// <summary>
    /// The research screen of the academy, opened on one research as the panel manager opens it.
    /// </summary>
    private static ResearchImproveBlock OpenResearch(ResearchType type)
    {
        // Opens the academy's research screen for the user's current city on the given research,
        // as the game's own navigation does.
        PanelManager.OpenResearches(Core.Game.User.CurrentCityId, type);
        return Open<ResearchImproveBlock>();
    }

    private static bool Waits(Func<bool> condition)
    {
        // Returns whether the condition held within the limit of 5; callers wrap it in Assert.True
        // so that a timeout fails the test.
        return Start.Until(condition, 5);
    }

    [Fact]
    public void LearnResearchForResourcesThenCompleteItAndTheNextLevelWaitsForTheAcademy()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // The time is taken once and passed to every Count and Moved call, so the before and
            // after resource counts are compared against the same moment.
            var at = DateTime.Now;
            int wood = Count(ResourceType.Wood, at);
            var block = OpenResearch(ResearchType.Construction);
            Assert.True(block.CanImprove);
            Assert.Equal(Language.Common.Explore, block.ImproveButtonText);

            block.ImproveClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 1));
            // The Construction research takes 200 wood, counted from the snapshot taken before the
            // click.
            Moved(ResourceType.Wood, wood, at, -200);
            var progress = Find<ResearchProgressBlock>(PanelManager.Instance.ActivePanel);
            Assert.True(progress.Visible);
            // Once the research runs, the progress block replaces the improve block on the same
            // panel.
            Assert.False(block.Visible);

            // Under the free speed-up time the progress block offers the free finish.
            Assert.True(Waits(() => progress.FreeBoostEnabled));
            progress.FreeBoostClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 0));
            // The free finish completes level 1 at once, which empties the queue.
            Assert.Equal(1, DataHelper.GetUserResearchLevel(ResearchType.Construction));
            Assert.False(progress.Visible);
            // Level 2 needs an academy of level 2: the improve block stays hidden, the requirements show.
            Assert.False(block.Visible);
            Assert.True(Find<ResearchRequirementBlock>(PanelManager.Instance.ActivePanel).Visible);
        });
    }

    [Fact]
    public void LearnResearchForMoneyThenUpgradeItAndSpeedItUpWithAnItem()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            var block = OpenResearch(ResearchType.Wood);
            block.DonateImproveClick();
            // Paying with gold skips the queue, so the level rises without a progress phase.
            Assert.True(Waits(() => DataHelper.GetUserResearchLevel(ResearchType.Wood) == 1));
            // Level 1 of Wood costs 10 gold here: 1000 - 10 = 990.
            Assert.Equal(990, user.Money);
            Assert.Equal("Cost of research 2", block.ImproveText);

            block.ImproveClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 1));
            Find<ResearchProgressBlock>(PanelManager.Instance.ActivePanel).BoostClick();
            // Start.Open is given a predicate, so it returns the speed-up item with id 100 rather
            // than the first ResourceItem found.
            var item = Start.Open<ResourceItem>(i => i.Item.Id == 100);
            Assert.IsType<ResearchSpeedupPanel>(PanelManager.Instance.ActivePanel);
            // The minute item takes a minute off the level's two: the rest is left; a second one, bought for
            // its price, ends it.
            item.Use();
            // The two-minute level has 120 s; the minute item leaves about 60, so 65 leaves slack
            // for frames already run. Waiting for IsWaitCommand to clear keeps the next purchase
            // from starting while the use is still pending.
            Assert.True(Waits(() => user.ResearchQueue.Values.Single().RemainingTime < 65 && !Server.BasePlugin.IsWaitCommand));
            // One of these items is still owned after the first use, yet BuyAndUse below still
            // buys one before using it, as the money check shows.
            Assert.Equal(1, user.Items[100].Count);
            item.BuyAndUse();
            Assert.True(Waits(() => user.ResearchQueue.Count == 0));
            Assert.Equal(2, DataHelper.GetUserResearchLevel(ResearchType.Wood));
            // The money drops by the item's RealMoney on top of the 10 spent earlier.
            Assert.Equal(990 - item.Item.RealMoney, user.Money);
        });
    }

    [Fact]
    public void FastWorkCostsWhatItsScreenShowsAndCancelGivesTheResourcesBack()
    {
        Play(() =>
        {
            // The dictionary's FastWork: 100 wood, 50 food and 30 seconds, or 5 gold.
            var user = Core.Game.User;
            var at = DateTime.Now;
            // Both resources are read at the same moment so the later Moved checks share one
            // snapshot.
            int wood = Count(ResourceType.Wood, at), food = Count(ResourceType.Food, at);
            var block = OpenResearch(ResearchType.FastWork);
            // The wood and food prices carry colour markup around the number, while the gold price
            // is plain; the three values are compared at once as a tuple.
            Assert.Equal(("[FFE49C]100[-]", "[FFE49C]50[-]", "5"), (block.WoodPrice, block.FoodPrice, block.DonatePrice));
            block.ImproveClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 1));
            // TotalTime is the research time in seconds, matching the 30 of the dictionary entry.
            Assert.Equal(30, user.ResearchQueue.Values.Single().TotalTime);
            Moved(ResourceType.Wood, wood, at, -100);
            Moved(ResourceType.Food, food, at, -50);

            // Cancelling asks for confirmation first, which is why the alert's YesClick follows.
            Find<ResearchProgressBlock>(PanelManager.Instance.ActivePanel).CancelClick();
            Open<AlertContentElements>().YesClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 0));
            // A change of 0 means the 50 food taken at the start is back in full.
            Moved(ResourceType.Food, food, at, 0);
            Assert.Equal(0, DataHelper.GetUserResearchLevel(ResearchType.FastWork));

            // The research screen is opened again, because the block from before the cancel is not
            // reused.
            block = OpenResearch(ResearchType.FastWork);
            block.DonateImproveClick();
            Assert.True(Waits(() => DataHelper.GetUserResearchLevel(ResearchType.FastWork) == 1));
            // Level 1 of FastWork for gold costs 5: 1000 - 5 = 995.
            Assert.Equal(995, user.Money);
        });
    }

    [Fact]
    public void SecondResearcherLetsASecondResearchStart()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            OpenResearch(ResearchType.Construction).ImproveClick();
            Assert.True(Waits(() => user.ResearchQueue.Count == 1));

            // A second start while one runs is held: the "in progress" dialog offers the second researcher.
            OpenResearch(ResearchType.Food).ImproveClick();
            var hire = Open<HireSecondResearcherBlock>();
            Assert.IsType<ResearchIsInProcessDialog>(PanelManager.Instance.ActivePanel);
            // Half a unit of frames gives any request time to arrive; the queue still holding one
            // entry shows that the second start was not sent.
            Start.Run(0.5);
            Assert.Single(user.ResearchQueue);

            // Its hire button opens the second researcher's items; using the item starts its boost.
            hire.OnHireClick();
            // The hire click swaps panels, so the wait is for the panel type rather than a control
            // inside it.
            Assert.True(Waits(() => PanelManager.Instance.ActivePanel is HireSecondResearcherPanel));
            Open<ResourceItem>().Use();
            // The boost that stands for the second researcher is what allows two queue entries.
            Assert.True(Waits(() => user.Boosts.ContainsKey(BoostType.ResearchFasterAndMoreProgress)));
            Assert.False(user.Items.ContainsKey(51));

            OpenResearch(ResearchType.Food).ImproveClick();
            // With the boost active, the second start goes through and the queue holds 2.
            Assert.True(Waits(() => user.ResearchQueue.Count == 2));
            // Two researchers at work: a third start is held again.
            OpenResearch(ResearchType.Wood).ImproveClick();
            Open<HireSecondResearcherBlock>();
            // As before, frames are run so that a wrongly sent third start would show up in the
            // queue count.
            Start.Run(0.5);
            Assert.Equal(2, user.ResearchQueue.Count);
        });
    }

    [Fact]
    public void ResearchForMoneyRefusedWithTooLittleMoney()
    {
        Play(() =>
        {
            // The client opens the "not enough gold" dialog and sends nothing.
            Core.Game.User.Money = 5;
            OpenResearch(ResearchType.Wood).DonateImproveClick();
            Assert.True(Waits(() => PanelManager.Instance.ActivePanel is AlertDialog));
            // Time is given for a request that should not be sent; the level and queue must stay
            // untouched.
            Start.Run(0.5);
            Assert.Equal(0, DataHelper.GetUserResearchLevel(ResearchType.Wood));
            Assert.Empty(Core.Game.User.ResearchQueue);
        });
    }

    /// <summary>
    /// The nodes of a class's tree, opened from the academy's panel through the class's button.
    /// </summary>
    private static ResearchContextBinding[] Tree(ResearchClass researchClass)
    {
        // Closing every panel first makes the academy panel the only one open, so Open finds the
        // tree of this class and not a leftover one.
        PanelManager.CloseAll();
        // The academy's building panel is opened on tab 1, where the class list is.
        PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, Core.Game.User.CurrentCityId), 1);
        // The class item is clicked through its own Click, as a player's tap would trigger.
        Start.Open<ResearchClassListItem>(i => i.Class == researchClass).Click();
        // Every ResearchContextBinding under the tree's widget is a node, one per research.
        return Open<ResearchTreeItem>().UIWidget.GetComponentsInChildren<ResearchContextBinding>();
    }

    [Fact]
    public void EachClassOfTheAcademyShowsItsTreeWithANodePerResearchThatOpensIt()
    {
        Play(() =>
        {
            foreach (var researchClass in new[] { ResearchClass.Economy, ResearchClass.Forces, ResearchClass.Spy, ResearchClass.Study })
            {
                var nodes = Tree(researchClass);
                // The two sorted sequences are compared, so a missing or duplicated node fails
                // just as a wrong type does.
                Assert.Equal(DataHelper.GetResearchByClass(researchClass).Select(r => r.Type).OrderBy(t => t), nodes.Select(n => n.ResearchType).OrderBy(t => t));
                foreach (var node in nodes)
                    Assert.True(Waits(() => node.Level.text == "0/" + Core.Game.Dictionary.Research[node.ResearchType].MaxLevel));
                // The first node shows its name; its tap opens its research.
                foreach (var node in nodes.Take(1))
                {
                    Assert.Equal((string)Language.Researches.Name[(int)node.ResearchType], node.Title.text);
                    // SendMessage calls OnClick the way a tap does; DontRequireReceiver makes a
                    // node without that method pass silently here, and then the Open below fails
                    // instead.
                    node.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
                    Open<ResearchImproveBlock>();
                    // The opened screen must show the research of the tapped node.
                    Assert.Equal(node.ResearchType, Find<ResearchItemContent>(PanelManager.Instance.ActivePanel).ResearchType);
                }
            }
        });
    }

    [Fact]
    public void TheTreeShowsTheTimeLeftOnTheNodeOfARunningResearch()
    {
        Play(() =>
        {
            var node = Tree(ResearchClass.Economy).Single(n => n.ResearchType == ResearchType.Construction);
            // Before the research starts, the node must have its level text and no visible timer.
            Assert.True(Waits(() => node.Level.text != "" && !node.TimerContainer.activeSelf));
            node.SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            Open<ResearchImproveBlock>().ImproveClick();
            Assert.True(Waits(() => Core.Game.User.ResearchQueue.Count == 1));
            var research = Core.Game.User.ResearchQueue.Values.Single();
            // Back to the tree, then the academy opened again: the node shows the time left, every frame.
            PanelManager.Back();
            // The remaining time is read in the same condition as the label, so the two values
            // match only while the node updates its timer every frame.
            Assert.True(Waits(() => node.TimerContainer.activeSelf && node.TimerValue.text == Helper.SecondsToString(research.RemainingTime, " ")));
            // The tree is built again from the academy, and the fresh node must also show the
            // running research.
            node = Tree(ResearchClass.Economy).Single(n => n.ResearchType == ResearchType.Construction);
            Assert.True(Waits(() => node.TimerContainer.activeSelf && node.TimerValue.text == Helper.SecondsToString(research.RemainingTime, " ")));
            // More frames are run so that an error raised by the timer updates would surface as a
            // connection error dialog.
            Start.Run(0.5);
            Assert.False(ConnectionErrorDialog.IsExist);
        });
    }

    [Fact]
    public void RenameHeroBuyingTheItem()
    {
        Play(() =>
        {
            var hero = Core.Game.User.CurrentCity.Hero;
            PanelManager.ShowHeroChangeName(Core.Game.User.CurrentCityId);
            var content = Open<RenameHeroContent>();
            // The hero starts with the name "Hero".
            Assert.Equal("Hero", Input(content).value);

            // The leading, trailing and repeated inner spaces are expected to be collapsed, giving
            // "Ragnar Lod".
            Input(content).value = "  Ragnar   Lod ";
            content.BuyAndUse();
            Assert.True(Waits(() => hero.Name == "Ragnar Lod"));
            // Buying the rename item costs 50 here: 1000 - 50 = 950.
            Assert.Equal(950, Core.Game.User.Money);
        });
    }

    private static UIInputEx Input(RenameHeroContent content)
    {
        // The input is found by its path in the widget hierarchy, so renaming either node in that
        // path makes this return null and the tests fail.
        return content.UIWidget.transform.Find("TopContent/HeroNameInput").GetComponent<UIInputEx>();
    }

    [Fact]
    public void RenameHeroRefusesABadNameAndUsingAnItemNotOwned()
    {
        Play(() =>
        {
            var hero = Core.Game.User.CurrentCity.Hero;
            // The handler keeps the last error code; 0 means that no error has arrived.
            int error = 0;
            Core.Server.Error.Error += e => error = e;
            PanelManager.ShowHeroChangeName(Core.Game.User.CurrentCityId);
            var content = Open<RenameHeroContent>();
            // Too short: the client's alert, nothing sent.
            Input(content).value = "Ra";
            content.Use();
            // The alert must appear for the two-letter name; the client checks the length itself.
            Open<AlertContentElements>();
            // Back closes the alert and returns to the rename content, so the same input can be
            // reused.
            PanelManager.Back();
            // No rename item owned: the server refuses it (UserError.ItemNotEnough).
            Input(content).value = "Ragnar";
            content.Use();
            // The server reports the missing item through the error event, and the name stays
            // unchanged.
            Assert.True(Waits(() => error == (int)UserError.ItemNotEnough));
            Assert.Equal("Hero", hero.Name);
        });
    }

    [Fact]
    public void RenameHeroWithTheBoughtRenameItem()
    {
        Play(() =>
        {
            // The rename item bought: the screen counts it, offers no buy, and Use renames with it.
            var hero = Core.Game.User.CurrentCity.Hero;
            // The item is bought through the server API directly, not through the screen, so the
            // screen opens already owning one.
            Core.Server.Item.BuyItem(11);
            Assert.True(Waits(() => DataHelper.GetUserItem(11) != null));
            PanelManager.ShowHeroChangeName(Core.Game.User.CurrentCityId);
            var content = Open<RenameHeroContent>();
            // The count text ends with the owned count, here " x1".
            Assert.EndsWith(" x1", content.CountText);
            Assert.False(content.BuyButtonVisible);
            Input(content).value = "Ragnar";
            content.Use();
            Assert.True(Waits(() => hero.Name == "Ragnar"));
            // Renaming uses the item up, so the user no longer has item 11.
            Assert.Null(DataHelper.GetUserItem(11));
        });
    }

    [Fact]
    public void LearnHeroSkillForAPointThenResetTheSkills()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            var hero = user.CurrentCity.Hero;
            // The details panel is opened directly with skill 1 in its PanelData, skipping the
            // skill tree.
            PanelManager.Instance.OpenPanel(typeof(HeroSkillDetailsPanel), new PanelData { CityId = user.CurrentCityId, SkillId = 1 });
            var block = Open<HeroSkillImproveBlock>();
            Assert.True(block.CanLearn);
            // Skill 1 costs one point to learn.
            Assert.Equal("1", block.PointsPriceText);

            block.ImproveClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.Skills.ContainsKey(1)));
            Assert.Equal(1, user.CurrentCity.Hero.Skills[1]);
            // The hero had exactly one free point, and learning used it.
            Assert.Equal(0, user.CurrentCity.Hero.FreePoints);
            Assert.False(block.CanLearn);
            // With no points left, learning is refused and the price reads "0".
            Assert.Equal("0", block.PointsPriceText);

            // The skills reset item, used from the item shop, asks first; the server takes the item.
            PanelManager.OpenItemShop(ItemType.HeroSkillsReset);
            // The Item null check skips shop entries that have no item bound yet.
            Start.Open<BaseItem>(c => c.Item != null && c.Item.Id == 4).Use();
            Open<AlertContentElements>().YesClick();
            // The reset returns the spent point, so FreePoints goes back to 1 and the skill list
            // empties.
            Assert.True(Waits(() => user.CurrentCity.Hero.FreePoints == 1));
            Assert.Empty(user.CurrentCity.Hero.Skills);
            Assert.False(user.Items.ContainsKey(4));
        });
    }

    [Fact]
    public void HeroSkillWithAnUnmetRequirementCannotBeLearned()
    {
        Play(() =>
        {
            // Skill 7 needs skill 1 at level 1.
            PanelManager.Instance.OpenPanel(typeof(HeroSkillDetailsPanel), new PanelData { CityId = Core.Game.User.CurrentCityId, SkillId = 7 });
            // CanLearn is false because skill 1 is not learned in this fresh game.
            Assert.False(Open<HeroSkillImproveBlock>().CanLearn);
        });
    }

    [Fact]
    public void TheHerosSkillsButtonShowsTheTreeWithANodePerSkillThatOpensIt()
    {
        Play(() =>
        {
            // The PalaceWarrior building panel holds the hero's equipment block, whose skills
            // button is used next.
            PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.PalaceWarrior, Core.Game.User.CurrentCityId), 1);
            Open<HeroEquipmentBlock>().SkillsClick();
            // The wait requires the panel to have finished opening, so the tree's nodes exist
            // before they are collected.
            Assert.True(Waits(() => PanelManager.Instance.ActivePanel is HeroSkillsPanel && !PanelManager.Instance.IsPanelOpening));
            var nodes = Open<SkillTreeItem>().UIWidget.GetComponentsInChildren<SkillContextBinding>();
            // Sorted, the nodes' skill ids must equal the dictionary's keys: one node per skill,
            // with none missing or doubled.
            Assert.Equal(Core.Game.Dictionary.HeroSkills.Keys.OrderBy(k => k), nodes.Select(n => n.SkillId).OrderBy(k => k));
            foreach (var node in nodes)
                Assert.True(Waits(() => node.Level.text == "[FF0000]0[-][DCA563]/" + Core.Game.Dictionary.HeroSkills[node.SkillId].MaxLevel + "[-]"));
            // This relies on the order that GetComponentsInChildren returns: the second node is
            // skill 7.
            Assert.Equal((string)Language.Hero_Skills.Name[7], nodes[1].Caption.text);

            nodes[1].SendMessage("OnClick", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
            Assert.True(Waits(() => PanelManager.Instance.ActivePanel is HeroSkillDetailsPanel));
            // The tapped node passes its skill id to the details panel through the panel's Data.
            Assert.Equal(7, PanelManager.Instance.ActivePanel.Data.SkillId);
        });
    }

    [Fact]
    public void ChangeHeroSkinForMoney()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // Opened and closed once first: the closed content no longer follows the hero.
            PanelManager.ShowHeroChangeView(user.CurrentCityId);
            var closed = Open<ChangeSkinContent>();
            // An item of the first content is kept so that it can be compared after the hero's
            // skin changes.
            var skin = closed.Skins.GetItem(0);
            PanelManager.Back();
            // Waiting for IsCreated to turn false makes sure the first content is fully closed
            // before the screen opens again.
            Assert.True(Waits(() => !closed.IsCreated && !PanelManager.Instance.IsPanelOpening));
            PanelManager.ShowHeroChangeView(user.CurrentCityId);
            var content = Open<ChangeSkinContent>();
            // Two skins are offered here; the click selects the second, which has skin id 2.
            Assert.Equal(2, content.Skins.Count);
            content.Skins.GetItem(1).Click();
            content.BuyAndUseClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.SkinId == 2));
            // The skin costs 50 gold: 1000 - 50 = 950.
            Assert.Equal(950, user.Money);
            // The closed content still holds the same first item, so it was not rebuilt by the
            // skin change.
            Assert.Same(skin, closed.Skins.GetItem(0));
        });
    }

    [Fact]
    public void PutOnAndTakeOffAnArmour()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // Assert.Single also returns the only stored armour, whose key must then follow the
            // armour onto the hero and back.
            int key = Assert.Single(user.Armor).Key;
            // The inventory is opened on the head slot, where the stored armour fits.
            PanelManager.ShowHeroInventory(user.CurrentCityId, ProtectionType.Head, 1);
            var block = Open<HeroInventoryItemsBlock>();
            Assert.Equal(1, block.Items.Count);
            // The listed armour starts out not worn.
            Assert.False(block.SelectedItem.IsWeared);

            block.PutOnClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.Armors.Count == 1));
            // Putting the armour on moves it out of the user's store and onto the hero.
            Assert.Empty(user.Armor);
            Assert.Equal(key, user.CurrentCity.Hero.Armors[0].Key);
            // The block's list refreshes over frames to mark the same armour as worn.
            Assert.True(Waits(() => block.Items.Count == 1 && block.Items.GetItem(0).IsWeared));

            block.PullOffClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.Armors.Count == 0));
            Assert.True(user.Armor.ContainsKey(key));
        });
    }

    [Fact]
    public void HeroExperienceItemRaisesTheHerosLevel()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            int levels = 0;
            // The handler keeps the last level that was reported, so after the level-up it should
            // read 2.
            Core.Game.HeroManager.HeroLevelChanged += level => levels = level;
            PanelManager.ShowHeroXpItems();
            var item = Open<ResourceItem>();
            // The first item on the experience list is item 2.
            Assert.Equal(2, item.Item.Id);
            item.Use();
            // Its 100 xp, against the 400 of the second level's row, as the top panel shows.
            Assert.True(Waits(() => Ngui.gui.UpPanel.ExpText == "100/400"));
            Assert.Equal(1, user.CurrentCity.Hero.Level);
            // Two of item 2 are still owned after one use.
            Assert.Equal(2, user.Items[2].Count);

            // The alliance's experience item (40), bought for its price and used from its card: its 500 xp reach
            // the second level, with that level's skill point and money.
            Assert.True(Waits(() => !Server.BasePlugin.IsWaitCommand));
            Start.Open<ResourceItem>(i => i.Item != null && i.Item.Id == 40).BuyAndUse();
            Assert.True(Waits(() => user.CurrentCity.Hero.Level == 2));
            Assert.Equal(2, levels);
            // 100 + 500 = 600 xp. The two free points are the hero's starting point, unspent in
            // this test, plus the one that level 2 grants.
            Assert.Equal((600, 2), (user.CurrentCity.Hero.Xp, user.CurrentCity.Hero.FreePoints));
            // Money is the starting 1000, minus the item's price, plus the level-2 money from the
            // dictionary's HeroLevels.
            Assert.True(Waits(() => user.Money == 1000 - DataHelper.GetItemInfo(40).RealMoney + Core.Game.Dictionary.HeroLevels[2].Money));
        });
    }

    /// <summary>
    /// The tile of a material on the forge's materials (combine) tab, found by its coloured name.
    /// </summary>
    private static MaterialTile Tile(MaterialType type, string colour)
    {
        // The tile's name wraps the material's name in the same colour tag on both sides; the tag
        // used here separates the classes of one material.
        return Start.Open<MaterialTile>(t => t.Name == colour + Language.Materials.Name[(int)type] + colour);
    }

    [Fact]
    public void CombineFourMaterialsIntoOneOfTheNextClass()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge, user.CurrentCityId), 1);
            var block = Open<CombinationBlock>();
            // Selecting the tile fills the combine slot with that material and class.
            Tile(MaterialType.Material1, "[7d7d7d]").MaterialClick();
            Assert.True(block.CombineEnabled);
            // One combine takes four of the class below: "x4".
            Assert.Equal("x4", block.InputMaterialCountText);

            block.CombineClick();
            Assert.True(Waits(() => user.Materials[MaterialType.Material1].Classes.ContainsKey(MaterialClassType.Quality2)));
            Assert.Equal(1, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality2]);
            // 8 of the first class less the 4 combined leaves 4.
            Assert.Equal(4, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality1]);
            Assert.False(block.CombineEnabled);
            // The result text puts the material's name and its class name, from
            // Forge_Dialog.Material_Types at index 2, in their own colour tags.
            Assert.Equal("[FFF5BB]" + Language.Materials.Name[(int)MaterialType.Material1] + "[FFF5BB] [ffffff](" + Language.Forge_Dialog.Material_Types[2] + ")[ffffff]", block.ResultText);

            // One of the new class is too few to combine: the block offers the materials' info instead.
            Tile(MaterialType.Material1, "[ffffff]").MaterialClick();
            Assert.Equal(Language.Forge_Dialog.NotEnoughMaterialsBuySome, block.ErrorText);
            // With too few materials, the combine button opens the MaterialInfoPanel instead of
            // sending a combine.
            block.CombineClick();
            Assert.True(Waits(() => PanelManager.Instance.ActivePanel is MaterialInfoPanel));
            // After the extra frames the single second-class material must still be there, showing
            // that no combine was sent.
            Start.Run(0.5);
            Assert.Equal(1, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality2]);
        });
    }

    [Fact]
    public void CombiningIsRefusedForTheLowestClassOrTooFewMaterials()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // CraftMaterial returns false when it refuses on the client; no class lies below the
            // first, so nothing can make one of it.
            Assert.False(Core.Game.CraftManager.CraftMaterial(MaterialType.Material2, MaterialClassType.Quality1, 1));
            // Four of class 1 make one of class 2; two need eight.
            Assert.False(Core.Game.CraftManager.CraftMaterial(MaterialType.Material2, MaterialClassType.Quality2, 2));
            Start.Run(0.5);
            // After frames run, the count is still 4, so nothing was sent or taken.
            Assert.Equal(4, user.Materials[MaterialType.Material2].Classes[MaterialClassType.Quality1]);
        });
    }

    /// <summary>
    /// Builds the material list that CraftArmor takes: one JSON object whose keys "mid", "clid" and
    /// "c" hold the material, class and count as strings of their enum or integer values.
    /// </summary>
    private static SimpleJson.JSONArray Materials(MaterialType type, MaterialClassType cls, int count)
    {
        var m = new SimpleJson.JSONClass();
        // The enum values are sent as their integers written as strings.
        m["mid"] = ((int)type).ToString();
        m["clid"] = ((int)cls).ToString();
        m["c"] = count.ToString();
        var list = new SimpleJson.JSONArray();
        list.Add(m);
        return list;
    }

    [Fact]
    public void CraftAnArmourThenSpeedItUpWithAnItem()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // Gold is read before crafting so that the 500 taken can be checked.
            int gold = DataHelper.GetResourceCount(ResourceType.Gold);
            // The forge's craft screen of the sword fills its material slot with the best class owned.
            PanelManager.OpenCraftArmorPanel(Core.Game.Dictionary.Armors[1]);
            var block = Open<CraftArmorImproveBlock>();
            var slots = Find<CraftArmorSelectMaterialBlock>(PanelManager.Instance.ActivePanel);
            // With only first-class Material1 owned, slot One is filled with class Quality1.
            Assert.Equal(MaterialClassType.Quality1, slots.EnabledMaterials[MaterialSlot.One].ClassType);
            // That slot stays disabled for this armour.
            Assert.False(slots.EnabledMaterials[MaterialSlot.There].Enabled);
            // The odds counted up over two seconds in half-second steps end on the full odds.
            var odds = Find<CraftPercentageBlock>(PanelManager.Instance.ActivePanel);
            // The full odds are read before the animation starts, since the counting-up changes
            // SimplePercent while it runs.
            var full = odds.SimplePercent;
            odds.StartUpdate(2, 0.5f);
            // Running 3.5 outlasts the two-second count, so the value must have settled on the
            // full odds.
            Start.Run(3.5);
            Assert.Equal(full, odds.SimplePercent);
            block.ImproveClick();
            Assert.True(Waits(() => user.CraftQueue.Count == 1));
            Assert.Equal(gold - 500, DataHelper.GetResourceCount(ResourceType.Gold));
            // Each listed craft material counts one (DictionaryInfo.MaterialSimplePrice): one Material1 taken.
            Assert.Equal(7, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality1]);

            // The progress layer appears on the panel once the craft has started.
            Assert.NotNull(Find<CraftProgressLayer>(PanelManager.Instance.ActivePanel));

            // One craft at a time: a second craft asks to speed up the running one instead, and its "yes"
            // opens the speed-up items; the one owned is used.
            block.ImproveClick();
            // The alert that offers to speed up the running craft is confirmed here.
            Open<AlertContentElements>().YesClick();
            var item = Start.Open<ResourceItem>(i => i.Item.Id == 100);
            // The yes leads to the CraftSpeedupPanel, where item 100 is found.
            Assert.IsType<CraftSpeedupPanel>(PanelManager.Instance.ActivePanel);
            // The minute item takes a minute off the ten: the craft goes on.
            item.Use();
            // The ten-minute craft has 600 s; the minute item leaves about 540, and the limit of
            // 545 leaves slack for frames.
            Assert.True(Waits(() => user.CraftQueue.Values.Single().RemainingTime < 545));
            Assert.Equal(1, user.Items[100].Count);
            // The craft is still running, so no armour with id 1 has been added yet.
            Assert.Empty(user.Armor.Values.Where(a => a.Id == 1));
        });
    }

    [Fact]
    public void CancelACraftGivesGoldAndMaterialsBackAndCompleteFinishesOne()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            int gold = DataHelper.GetResourceCount(ResourceType.Gold);
            // Armour 2 is crafted with one Material2 of the first class; Virtual selects paying
            // with resources, like the gold taken in the other craft test.
            Core.Game.CraftManager.CraftArmor(2, 0, ObtainType.Virtual, Materials(MaterialType.Material2, MaterialClassType.Quality1, 1));
            Assert.True(Waits(() => user.CraftQueue.Count == 1));
            // The forge's items tab shows the craft in progress under its category.
            PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge, user.CurrentCityId), 2);
            Open<CraftItemsCategoryProgress>().CancelClick();
            Open<AlertContentElements>().YesClick();
            Assert.True(Waits(() => user.CraftQueue.Count == 0));
            Assert.Equal(gold, DataHelper.GetResourceCount(ResourceType.Gold));
            // The one Material2 taken is given back, so the count returns to 4.
            Assert.Equal(4, user.Materials[MaterialType.Material2].Classes[MaterialClassType.Quality1]);

            Core.Game.CraftManager.CraftArmor(2, 0, ObtainType.Virtual, Materials(MaterialType.Material2, MaterialClassType.Quality1, 1));
            Assert.True(Waits(() => user.CraftQueue.Count == 1));
            // Under the free speed-up time the category's progress offers the free finish.
            var progress = Open<CraftItemsCategoryProgress>();
            Assert.True(Waits(() => progress.FreeBoostEnabled));
            progress.FreeBoostClick();
            Assert.True(Waits(() => user.CraftQueue.Count == 0));
            // The stored armour the game starts with plus the finished craft gives 2.
            Assert.Equal(2, user.Armor.Count);

            // A category opened while a craft runs lists each of its armours once.
            Core.Game.CraftManager.CraftArmor(2, 0, ObtainType.Virtual, Materials(MaterialType.Material2, MaterialClassType.Quality1, 1));
            Assert.True(Waits(() => user.CraftQueue.Count == 1));
            var type = Core.Game.Dictionary.Armors[2].ProtectionType;
            // The category is found by the protection type of armour 2 and opened with its click.
            Start.Open<CraftItemsCategory>(c => c.CategoryType == type).Click();
            // The number of listed items must equal the dictionary's armours of that type, so none
            // is listed twice while the craft runs.
            Assert.Equal(Core.Game.Dictionary.Armors.Values.Count(a => a.ProtectionType == type), All<CraftArmorItem>(Open<CraftItemsBlock>()).Count);
        });
    }

    [Fact]
    public void DestroyAnArmourInStoreAndOneTheHeroWears()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // The forge's storage, its items tab: an armour's details offer to dismantle it. The helmet is
            // made of Material2: one of it comes back.
            PanelManager.OpenBuildingPanel(DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Forge, user.CurrentCityId), 3);
            // The forge opens on tab 3, the storage; SetSelectedIndex(1, true) then selects its
            // items tab.
            Find<TabControl>(Open<StorehouseContent>()).SetSelectedIndex(1, true);
            Open<StorehouseArmorItem>().Click();
            // Clicking the stored armour opens its details, where the dismantle offer is.
            var offer = Open<ArmorDestructionOfferBlock>();
            Assert.Equal(Language.Common.Disassemble, offer.ButtonText);
            offer.ButtonClick();
            Open<AlertContentElements>().YesClick();
            Assert.True(Waits(() => user.Armor.Count == 0));
            // Material2 of the first class goes from 4 to 5, while Material1 stays at 8.
            Assert.Equal(5, user.Materials[MaterialType.Material2].Classes[MaterialClassType.Quality1]);
            Assert.Equal(8, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality1]);

            // A worn armour is dismantled from the hero's inventory, through its slot.
            Core.Game.CraftManager.CraftArmor(2, 0, ObtainType.Donate, Materials(MaterialType.Material2, MaterialClassType.Quality1, 1));
            Assert.True(Waits(() => user.Armor.Count == 1));
            PanelManager.ShowHeroInventory(user.CurrentCityId, ProtectionType.Head, 1);
            var block = Open<HeroInventoryItemsBlock>();
            block.PutOnClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.Armors.Count == 1));
            // A worn armour is destroyed from the inventory block, not from storage.
            block.DestroyClick();
            Open<AlertContentElements>().YesClick();
            Assert.True(Waits(() => user.CurrentCity.Hero.Armors.Count == 0));
            Assert.Empty(user.Armor);
            // The craft took one Material2, 5 to 4, and dismantling gave one back: 5 again.
            Assert.Equal(5, user.Materials[MaterialType.Material2].Classes[MaterialClassType.Quality1]);
        });
    }

    [Fact]
    public void CraftingRefusedForAnUnknownArmourOrWithoutItsMaterials()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            int error = 0;
            Core.Server.Error.Error += e => error = e;
            // CraftArmor returns false for id 99, which is not in the dictionary, so no request is
            // sent.
            Assert.False(Core.Game.CraftManager.CraftArmor(99, 0, ObtainType.Virtual, Materials(MaterialType.Material1, MaterialClassType.Quality1, 1)));
            // More materials than owned: the server refuses (UserError.MaterialNotFound), nothing is taken.
            Assert.True(Core.Game.CraftManager.CraftArmor(1, 0, ObtainType.Virtual, Materials(MaterialType.Material1, MaterialClassType.Quality1, 20)));
            Assert.True(Waits(() => error == (int)UserError.MaterialNotFound));
            Assert.Empty(user.CraftQueue);
            // After the refusal, nothing has been queued and all 8 Material1 are still owned.
            Assert.Equal(8, user.Materials[MaterialType.Material1].Classes[MaterialClassType.Quality1]);
        });
    }
}
