/*
 * Exercises the client's shop screens end to end inside Play, which runs each test body in a
 * started game; the overload taking a server is used where the test pushes items from it. Panels
 * are opened through PanelManager, widgets are found with Open, and Start.Until polls for the
 * server's answers before gold, item counts and resources are checked. Record logs the waiting
 * commands through the static BasePlugin.Waiting event, and InventoryUpdate feeds a raw message to
 * the client's private handler and counts the alerts it raises. BuildMarket and JoinRavens set up
 * the market and a clan before the market tests.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// Part shop: item shop, boosts, bank, VIP, roulette and the market's resources help, from the program's
/// start through the panels' actions. The clan store's jobs are tested in AllianceTests.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Returns 0 when the user holds no entry for the item, so a used-up item and one never held
    /// read the same.
    /// </summary>
    private static int ItemCount(int id)
    {
        var item = DataHelper.GetUserItem(id);
        return item != null ? item.Count : 0;
    }

    [Fact]
    public void AnItemBoughtInTheShopIsOnItsCardAndUsedFromIt()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            PanelManager.OpenItemShop(ItemType.ResourceFood, 1);
            // Item 24 is the food item asserted on below: its card starts with a count of 0 and a
            // price of "5".
            var card = Open<ShopItem>(c => c.Item != null && c.Item.Id == 24);
            Assert.Equal(0, card.Count);
            Assert.Equal("5", card.Price);

            card.Buy();
            // The count changes only once the server answers, so it is awaited; the gold then
            // shows the 1000 the user starts with, less the price of 5.
            Assert.True(Start.Until(() => ItemCount(24) == 1, 5));
            Assert.Equal(995, user.Money);
            // The card's own count follows the user's data later, so it is awaited on its own.
            Assert.True(Start.Until(() => card.Count == 1, 2));
            Assert.True(card.UseButtonVisible);

            // Used from its card: the food is added and the item is gone.
            int food = DataHelper.GetResourceCount(ResourceType.Food);
            card.Use();
            Assert.True(Start.Until(() => ItemCount(24) == 0, 5));
            // At least 1000 more rather than exactly, so food gained by other means during the
            // wait does not fail the check.
            Assert.True(Start.Until(() => DataHelper.GetResourceCount(ResourceType.Food) >= food + 1000, 5));
            Assert.True(Start.Until(() => card.Count == 0, 2));
        });
    }

    [Fact]
    public void TheMyItemsTabListsTheUsersItemsAndUsesThem()
    {
        Play(server =>
        {
            // Opens the shop on all items; the My Items tab is then found by its localized text.
            PanelManager.OpenItemShop(ItemType.All, -1);
            var myItems = Open<TabButton>(t => t.Text == Language.Items_Store_Dialog.Tab_MyItems);
            myItems.Click();
            // Selecting group 4 shows the card of item 4, of which the user holds one.
            Open<ItemShopPanel>().GroupTabClickedHandler(4);
            var card = Open<InventoryItem>(c => c.Item != null && c.Item.Id == 4);
            Assert.Equal(1, card.Count);
            Assert.True(card.UseButtonVisible);

            card.Use();
            // Using item 4 first asks for confirmation, which YesClick accepts.
            Open<AlertContentElements>().YesClick();
            Assert.True(Start.Until(() => ItemCount(4) == 0, 5));

            // An inventory extension (the dictionary has none: item 4 is made one) used twice: each use shows one
            // dialog when the server tells the new size (inv.upd), and a later inv.upd without a use shows none.
            Core.Game.Dictionary.Items[4] = new DictionaryInfo.Item(SimpleJson.JSON.Parse("{\"_id\":4,\"itemType\":21,\"itemGroup\":8,\"accessType\":2,\"value\":5,\"price\":30}"));
            // The server pushes two of item 4 so the loop can use it twice.
            GameServer.Pushes.Items(server, Core.Game.User.Id, 4, 2);
            Assert.True(Start.Until(() => ItemCount(4) == 2, 5));
            // With left = 1 the first use sends size 30 - 5 = 25 and one alert is expected; with
            // left = 0 the size is 30 and again one alert.
            for (int left = 1; left >= 0; left--)
            {
                Open<ItemShopPanel>().GroupTabClickedHandler(4);
                Open<InventoryItem>(c => c.Item != null && c.Item.Id == 4 && c.Item.Type == ItemType.IncreaseInventorySizeBy5).Use();
                Assert.True(Start.Until(() => ItemCount(4) == left, 5));
                Assert.Equal(1, InventoryUpdate(30 - 5 * left));
            }
            // A third update at the same size of 30, with no use before it, must raise no alert.
            Assert.Equal(0, InventoryUpdate(30));
        });
    }

    /// <summary>
    /// The server's inv.upd with the inventory's new size, handed to the client's dispatch as its socket does;
    /// returns the number of alerts then shown, each closed with its button.
    /// </summary>
    private static int InventoryUpdate(int size)
    {
        // The message carries the event name in "e" and the new size in "i", the shape the
        // dispatch reads.
        var message = new Server.SocketEventData { Data = SimpleJson.JSON.Parse("{\"e\":\"inv.upd\",\"i\":" + size + "}") };
        // ProcessMessageHandler is non-public, so it is reached by reflection on the controller
        // instance; if it is not found, GetMethod returns null and the call throws.
        typeof(Server.ServerController).GetMethod("ProcessMessageHandler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Invoke(Core.Server, new object[] { new Server.SocketMessageEventArgs(message) });
        var dialogs = 0;
        // Each round waits up to the limit for an alert that has finished opening; counting ends
        // when none appears, so every call spends at least one full wait.
        while (Start.Until(() => PanelManager.Instance.ActivePanel is AlertDialog && !PanelManager.Instance.IsPanelOpening, 1))
        {
            dialogs++;
            Open<AlertContentElements>().YesClick();
            // The pause lets the closed alert leave before the next check, so one dialog is not
            // counted twice.
            Start.Run(0.3);
        }
        return dialogs;
    }

    /// <summary>
    /// Records the commands that wait for an answer, as BasePlugin tells its listeners: "act.itb:Start",
    /// "act.itb:Stop", "act.itu:Error:107".
    /// </summary>
    private static List<string> Record()
    {
        var log = new List<string>();
        // Each call adds another listener to the static event; an entry reads "command:type", with
        // ":error" appended only when the error is nonzero.
        Server.BasePlugin.Waiting += (command, type, error) => log.Add(command + ":" + type + (error != 0 ? ":" + error : ""));
        return log;
    }

    [Fact]
    public void BuyAndUseOfAResourceItemAddsTheResourceAndLeavesNoItem()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            int food = DataHelper.GetResourceCount(ResourceType.Food);
            PanelManager.OpenItemShop(ItemType.ResourceFood, 1);
            var card = Open<ShopItem>(c => c.Item != null && c.Item.Id == 24);

            // Buy and use in one step: the food arrives, the gold drops by 5, and neither the user
            // nor the card keeps an item.
            card.BuyAndUse();
            Assert.True(Start.Until(() => DataHelper.GetResourceCount(ResourceType.Food) >= food + 1000, 5));
            Assert.Equal(995, user.Money);
            Assert.Equal(0, ItemCount(24));
            // The static waiting flag must be cleared once the use is done.
            Assert.False(BuyableItem.WaitingForUse);
            Assert.Equal(0, card.Count);
            Assert.False(card.UseButtonVisible);
        });
    }

    [Fact]
    public void ABoostItemBoughtAndUsedInTheBoostShopStartsTheBoostOnItsTimer()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            PanelManager.OpenBoostPanel();
            var name = Language.Boosts.BoostsName[(int)BoostType.MarchUnitsQuantity].Value;
            // The boost is found by its localized name, or by the enum's name when the language
            // has no text for it.
            var boost = Open<BoostItem>(b => b.Name == (string.IsNullOrEmpty(name) ? BoostType.MarchUnitsQuantity.ToString() : name));
            Assert.False(boost.IsActive);

            boost.OpenItemShop();
            // Item 110 is the march units boost; its buy takes the gold from 1000 to the 985
            // asserted below.
            var card = Open<BuyableItem>(c => c.Item != null && c.Item.Id == 110);
            card.BuyAndUse();
            Assert.True(Start.Until(() => user.Boosts.ContainsKey(BoostType.MarchUnitsQuantity), 5));
            var data = user.Boosts[BoostType.MarchUnitsQuantity];
            Assert.Equal(20, data.Value);
            Assert.Equal(110, data.BoostItemId);
            // Allows up to 100 less than 3600 for the time passed while waiting.
            Assert.InRange(data.RemainingTime, 3500, 3600);
            Assert.Equal(985, user.Money);

            // The shop's list is filled again with the active boost on top; back on the boost list, the boost is active.
            var active = Open<ActiveBoostItem>();
            // The description ends with the numbers the test language fills in, the last being the
            // boost's value of 20.
            Assert.EndsWith("description 11 20", active.Description);
            Assert.False(string.IsNullOrEmpty(active.RemainingTime));
            PanelManager.Back();
            // The boost list is built anew after Back, so a fresh card with the same name is
            // checked.
            Assert.True(Open<BoostItem>(b => b.Name == boost.Name).IsActive);
        });
    }

    [Fact]
    public void TheBankShowsTheOffersAndABuyThroughTheUnpaidBillingGivesNothing()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            // Logging starts before the bank opens, so the opening's commands are caught too.
            var log = Record();

            // Opened and closed without a choice: the deposit trigger, then the window's close statistics.
            PanelManager.OpenBank();
            Open<BankOffer>();
            // The server offers two proposals.
            Assert.Equal(2, user.Proposals.Count);
            PanelManager.Back();
            Assert.True(Start.Until(() => log.Contains("bit.dbw:Stop"), 5));
            // bit.ddt is awaited no further: it must already be logged by the time bit.dbw stops.
            Assert.Contains("bit.ddt:Stop", log);

            PanelManager.OpenBank();
            // The offer worth 100 gold, priced 0.99 as asserted below.
            var offer = Open<BankOffer>(o => o.MoneyValue == "100");
            offer.BuyBtnClick();
            // Once bit.dst2 stops, billing must no longer be processing.
            Assert.True(Start.Until(() => log.Contains("bit.dst2:Stop"), 5));
            Assert.False(InAppBilling.instance.IsProcessing);
            Assert.Equal("0.99", BankOffer.LastOfferPrice);
            // The pause gives any late grant time to arrive; the gold stays 1000, bit.dbw has been
            // sent once per visit, and no act.gpp was ever sent.
            Start.Run(1);
            Assert.Equal(1000, user.Money);
            Assert.Equal(2, log.FindAll(l => l == "bit.dbw:Stop").Count);
            Assert.DoesNotContain(log, l => l.StartsWith("act.gpp"));
        });
    }

    [Fact]
    public void VipItemsUsedAddPointsAndActivateTheStatus()
    {
        Play(server =>
        {
            var user = Core.Game.User;
            // The user starts without VIP status.
            Assert.Equal(VipStatusType.InActive, user.VipStatus);
            Ngui.gui.UpPanel.OpenVipStatusPanel();
            var status = Open<VipStatusBlock>();
            Assert.False(status.IsActive);

            // The points button lists the VIP items; item 121 adds 1000 points.
            Open<VipLevelsBlock>().OnPointsClick();
            var points = Open<VipItem>(i => i.Item != null && i.Item.Id == 121);
            Assert.True(points.UseButtonVisible);
            points.Use();
            Assert.True(Start.Until(() => user.VipPoints == 1000, 5));
            // 1000 points are enough for level 1.
            Assert.Equal(1, user.VipStatusData.Id);
            Assert.Equal(0, ItemCount(121));
            // While the tutorial runs, the new level dialog opens on every VIP change.
            Assert.True(TutorialManager.Instance.IsTutorialActive);
            Assert.True(Start.Until(() => PanelManager.Instance.ActivePanel?.GetType().Name == "VipAccountNewLevelDialog", 5));
            // Two Backs close the new level dialog and then the items list.
            PanelManager.Back();
            PanelManager.Back();

            Open<VipStatusBlock>().OnActivateClick();
            // Item 120 activates the status, which then runs within 400 of 86400.
            Open<VipItem>(i => i.Item != null && i.Item.Id == 120).Use();
            Assert.True(Start.Until(() => user.VipStatus == VipStatusType.Active, 5));
            Assert.InRange(user.VipStatusData.RemainingTime, 86000, 86400);
            // The VIP status item closes the items' screen.
            Assert.True(Start.Until(() => PanelManager.Instance.ActivePanel?.GetType().Name == "VipAccountNewLevelDialog", 5));
            PanelManager.Back();
            status = Open<VipStatusBlock>();
            Assert.True(Start.Until(() => status.IsActive, 5));
            Assert.False(string.IsNullOrEmpty(status.TimerText));
            Assert.Equal("Bonuses of 1 level", status.BonusCaptionText);
            // With 1000 held, level 2 at 4,000 needs 3,000 more.
            Assert.Contains("You need [FFE49C]3,000[-] vip points", Open<VipLevelsBlock>().NextLevelDescriptionText);

            // A level is reached at its row's points: 4,000 give level 2, whose screen asks for the 5,000 up
            // to level 3's 9,000, and these give level 3. The points cards are an operator's present.
            GameServer.Pushes.Items(server, user.Id, 121, 8);
            Assert.True(Start.Until(() => ItemCount(121) == 8, 5));
            // Each use starts from a closed state because the tutorial opens the new level dialog
            // after every VIP change; the dialog is awaited until fully open so CloseAll does not
            // race it.
            void UsePoints(int uses)
            {
                for (int i = 0; i < uses; i++)
                {
                    PanelManager.CloseAll();
                    Ngui.gui.UpPanel.OpenVipStatusPanel();
                    Open<VipLevelsBlock>().OnPointsClick();
                    int had = user.VipPoints;
                    Open<VipItem>(c => c.Item != null && c.Item.Id == 121).Use();
                    Assert.True(Start.Until(() => user.VipPoints == had + 1000, 5));
                    Assert.True(Start.Until(() => PanelManager.Instance.ActivePanel?.GetType().Name == "VipAccountNewLevelDialog"
                        && !PanelManager.Instance.IsPanelOpening, 5));
                }
                PanelManager.CloseAll();
                Ngui.gui.UpPanel.OpenVipStatusPanel();
            }
            // Three uses take 1000 to 4000, which is level 2; 5,000 more are needed for level 3 at
            // 9,000.
            UsePoints(3);
            Assert.Equal("2", Open<VipLevelsBlock>().ThumbText);
            Assert.Contains("You need [FFE49C]5,000[-] vip points", Open<VipLevelsBlock>().NextLevelDescriptionText);
            // Five more uses reach 9000 and level 3; its screen asks for 7,000 more, so the next
            // level sits at 16,000.
            UsePoints(5);
            Assert.Equal("3", Open<VipLevelsBlock>().ThumbText);
            Assert.Contains("You need [FFE49C]7,000[-] vip points", Open<VipLevelsBlock>().NextLevelDescriptionText);
        });
    }

    [Fact]
    public void TheRouletteSpendsAFreeTryAndShowsTheAward()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            PanelManager.OpenRoulette();
            var roulette = Open<RouletteCardMixerBlock3D>();
            Assert.True(roulette.UseEnabled);
            // The tries text ends with the single free try.
            Assert.EndsWith(" 1", roulette.TriesText);

            roulette.UseClick();
            // After the spin the free try is spent, the gold is 5 up at 1005 and one item 24 is
            // held.
            Assert.True(Start.Until(() => user.Roulette.AwardId == 1, 5));
            Assert.Equal(0, user.Roulette.FreeTries);
            Assert.Equal(1005, user.Money);
            Assert.Equal(1, ItemCount(24));
            // The award is hidden until the card is clicked.
            roulette.CardClick();
            Assert.True(roulette.AwardVisible);
            Assert.False(string.IsNullOrEmpty(roulette.AwardTitle));

            roulette.TakeClick();
            Assert.False(roulette.AwardVisible);
            // Taking the award with no tries left leaves the button disabled and the count at 0.
            Assert.False(roulette.UseEnabled);
            Assert.EndsWith(" 0", roulette.TriesText);
        });
    }

    [Fact]
    public void ASkinAppliedThroughTheItemPluginChangesTheCitySkin()
    {
        Play(() =>
        {
            var city = Core.Game.User.CurrentCity;
            // The plugin is called directly, without a panel, and the city's skin is awaited.
            Core.Server.Item.ApplySkin(city.Id, 3);
            Assert.True(Start.Until(() => city.SkinId == 3, 5));
        });
    }

    [Fact]
    public void TooLittleGoldOrNoFreeTryIsRefused()
    {
        Play(() =>
        {
            var user = Core.Game.User;
            var log = Record();
            PanelManager.OpenItemShop(ItemType.ResourceFood, 1);
            var card = Open<ShopItem>(c => c.Item != null && c.Item.Id == 24);

            // The shop checks the gold first and sends nothing: the alert to go to the bank opens.
            user.Money = 3;
            card.Buy();
            Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel);
            Assert.Empty(log);
            // The gold is set back before the roulette part.
            user.Money = 1000;

            // The roulette without free tries is not spun.
            PanelManager.CloseAll();
            // The next panel opens only once closing has finished.
            Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening, 5));
            // The roulette data is replaced with one whose free tries ("ft") are 0.
            user.Roulette.Update(new Data.RouletteData(SimpleJson.JSON.Parse("{\"rlt\":{\"sid\":1,\"ft\":0}}")));
            PanelManager.OpenRoulette();
            var roulette = Open<RouletteCardMixerBlock3D>();
            Assert.False(roulette.UseEnabled);
            roulette.UseClick();
            // The pause gives a wrongly sent spin time to reach the log before the check.
            Start.Run(0.5);
            Assert.DoesNotContain(log, l => l.StartsWith("act.rlt"));
        });
    }

    /// <summary>
    /// Joins the Ravens, who invite each new user, from the alliance panel's requests tab.
    /// </summary>
    private static void JoinRavens()
    {
        PanelManager.Instance.OpenPanel(typeof(AlliancePanel));
        // Tab index 2 is the requests tab; the first request found is accepted.
        Open<TabControl>().SetSelectedIndex(2, true);
        Open<AllianceRequestItemControl>().AcceptBtnClick();
        // Both the alliance and its member list must be present before the panel closes.
        Assert.True(Start.Until(() => Core.Game.User.Alliance != null && Core.Game.User.AllianceMembers != null, 5));
        PanelManager.CloseAll();
        Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening, 5));
    }

    /// <summary>
    /// Builds the market on the free inner placement for gold, from its building panel, and returns it.
    /// </summary>
    private static Data.BuildingData BuildMarket()
    {
        Assert.True(Start.Shown());
        var city = Core.Game.User.CurrentCity;
        // Placement 26 is the inner slot where the market is built; the donate button pays for it
        // with gold.
        PanelManager.OpenBuildingPanel(city.Id, 26, Core.Game.Dictionary.Buildings[(int)DictionaryInfo.BuildingType.Market]);
        Open<BuildingImproveBlock>().DonateImproveClick();
        Data.BuildingData market = null;
        // The market is assigned inside the condition and is found once its level is 1.
        Assert.True(Start.Until(() => (market = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Market, city.Id).Find(b => b.Level == 1)) != null, 5));
        Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening, 5));
        return market;
    }

    [Fact]
    public void TheMarketSendsResourcesToAClanMember()
    {
        Play(() =>
        {
            var city = Core.Game.User.CurrentCity;
            var market = BuildMarket();
            JoinRavens();
            // The food count is taken with a time stamp, and both are handed to Moved, which is
            // given the expected change of -500.
            var at = DateTime.Now;
            int food = Count(ResourceType.Food, at);

            // The market's second tab lists the clan's members; a row's button opens the sending screen.
            PanelManager.OpenBuildingPanel(market, 1);
            var member = Open<AllianceMemberBlock>(m => m.Visible && m.MemberData != null);
            Assert.Equal("Astrid", member.Name);
            member.ControlClick();
            var row = Open<SendResourceItem>(i => i.Name == Language.Common.Food);
            // The row's maximum is the market's limit of 1000.
            Assert.Equal(1000, row.MaxNumber);
            row.SelectedNumber = 500;
            var send = Open<SendResourceBlock>();
            Assert.Equal("Astrid", send.PlayerName);
            // Of the 500 chosen, a 30% tax of 150 leaves 350.
            Assert.Equal(("500", "150", "350"), (send.Selected, send.Tax, send.Total));

            send.OnSendClickHandler();
            // One support march carries the full 500 chosen, not the 350 after tax.
            Assert.True(Start.Until(() => city.March.Count == 1, 5));
            var march = new List<Data.MarchData>(city.March.Values)[0];
            Assert.Equal(Braredex.Vikings.Server.API.MarchType.Support, march.Type);
            Assert.Equal(500, march.Resources.Resources[ResourceType.Food]);
            Moved(ResourceType.Food, food, at, -500);
        });
    }

    [Fact]
    public void TheMarketAsksForAClanAndForResourcesWithinItsLimit()
    {
        Play(() =>
        {
            var city = Core.Game.User.CurrentCity;
            var market = BuildMarket();

            // Without a clan the tab only tells to join one.
            PanelManager.OpenBuildingPanel(market, 1);
            Open<MessageBlock>(m => m.Text == Language.Market_Dialog.TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting);
            var members = new List<AllianceMemberBlock>();
            // Every member block in the active panel is collected; without a clan there are none.
            FindAll(PanelManager.Instance.ActivePanel, m => true, members);
            Assert.Empty(members);
            PanelManager.CloseAll();
            Assert.True(Start.Until(() => !PanelManager.Instance.IsPanelOpening, 5));
            JoinRavens();

            // The search hides the members whose name doesn't hold the text.
            PanelManager.OpenBuildingPanel(market, 1);
            var astrid = Open<AllianceMemberBlock>(m => m.Visible && m.MemberData != null);
            var search = Open<SearchBlock>();
            search.Text = "zzz";
            search.SearchClickHandler();
            Assert.False(astrid.Visible);
            Assert.True(Open<MessageBlock>(m => m.Text == Language.Market_Dialog.ForChosenCriteriaNotFoundAnyClanMember).Visible);
            // The member shows again for "AST", so the search's match ignores case.
            search.Text = "AST";
            search.SearchClickHandler();
            Assert.True(astrid.Visible);

            // The city holds less stone than the limit. Nothing chosen: an alert, nothing sent.
            DataHelper.GetResource(ResourceType.Stone).Value = 200;
            astrid.ControlClick();
            var send = Open<SendResourceBlock>();
            send.OnSendClickHandler();
            // Sending with nothing chosen opens an alert whose text asks for resources, and Back
            // closes it.
            Assert.IsType<AlertDialog>(PanelManager.Instance.ActivePanel);
            Assert.Equal(Language.Message.ChooseResourcesThatYouWantToSend, PanelManager.Instance.ActivePanel.Data.Get<string>("text"));
            PanelManager.Back();

            // More stone than the city holds (200) is cut to what it holds.
            var stone = Open<SendResourceItem>(i => i.Name == Language.Common.Stone);
            stone.SelectedNumber = 500;
            Assert.Equal(200, stone.SelectedNumber);
            Assert.Equal("200", send.Selected);
            stone.SelectedNumber = 0;

            // Beyond the market's limit (1000) the other rows give way.
            var food = Open<SendResourceItem>(i => i.Name == Language.Common.Food);
            // 900 food plus 300 wood exceed the limit of 1000, so the food is cut to 700; the
            // total chosen is 1,000, of which 300 is tax, leaving 700.
            food.SelectedNumber = 900;
            Open<SendResourceItem>(i => i.Name == Language.Common.Wood).SelectedNumber = 300;
            Assert.Equal(700, food.SelectedNumber);
            Assert.Equal(("1,000", "300", "700"), (send.Selected, send.Tax, send.Total));
            // After the pause the city still has no march, since nothing was sent.
            Start.Run(0.5);
            Assert.Empty(city.March);
        });
    }
}
