using System;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Xunit;
using static Start;

/// <summary>
/// The city's jobs from the program's start: buildings, builders, the city's name and place, units,
/// hospital, the city's screens and the daily bonus.
/// </summary>
public class CityTests
{
    private static CityData City
    {
        get { return Core.Game.User.CurrentCity; }
    }

    /// <summary>
    /// Runs frames until a panel of type T is the active, opened panel, and returns it.
    /// </summary>
    private static T Opened<T>(Action open = null) where T : DynamicPanel
    {
        open?.Invoke();
        return Start.Opened<T>();
    }

    /// <summary>
    /// Runs frames until a panel of a type that is not public (by its name) is the active, opened panel.
    /// </summary>
    private static DynamicPanel Opened(string typeName)
    {
        Assert.True(Start.Until(() => PanelManager.Instance.ActivePanel != null && PanelManager.Instance.ActivePanel.GetType().Name == typeName
            && !PanelManager.Instance.IsPanelOpening, 10), typeName + " did not open, active: " + PanelManager.Instance.ActivePanel);
        return PanelManager.Instance.ActivePanel;
    }

    private static void Game(Action body)
    {
        var server = Start.Game(90);
        try
        {
            // The city's view is built from the buildings a little after the start; a building added
            // before that would be added to it twice.
            bool loaded = false;
            CityView_v2.Instance.CityLoaded += () => loaded = true;
            Assert.True(Wait(() => loaded, 30));
            body();
        }
        finally
        {
            server.Stop();
        }
    }

    private static Data.BuildingData BuildingAt(int placementId)
    {
        return City.Buildings.Values.FirstOrDefault(b => b.PlacementId == placementId);
    }

    [Fact]
    public void BuildANewBuildingOnAFreePlace()
    {
        Game(() =>
        {
            var sawmill = Core.Game.Dictionary.Buildings[2];
            var at = DateTime.Now;
            int wood = Count(ResourceType.Wood, at);
            PanelManager.OpenBuildingPanel(City.Id, 14, sawmill);
            var panel = Opened<BuildingPanel>();
            var block = Find<BuildingImproveBlock>(panel);
            Assert.True(block.Visible);
            Assert.Equal(Language.Common.Build, block.ImproveButtonText);

            block.ImproveClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 1));
            var building = BuildingAt(14);
            Assert.Equal(2, building.Id);
            // Built with the rotation the panel asks for.
            Assert.Equal(1, building.Rotation);
            Moved(ResourceType.Wood, wood, at, -100);

            Assert.True(Wait(() => City.BuildingsQueue.Count == 0, 20));
            Assert.Equal(1, BuildingAt(14).Level);
        });
    }

    /// <summary>
    /// Opens the building's panel as a click on it in the city does and returns the block of type T.
    /// </summary>
    private static T OpenBuilding<T>(int buildingId) where T : DynamicControl
    {
        var data = City.Buildings.Values.First(b => b.Id == buildingId);
        PanelManager.OpenBuildingPanel(data);
        var block = Find<T>(Opened<BuildingPanel>());
        Assert.NotNull(block);
        return block;
    }

    private static int Level(int buildingId)
    {
        return City.Buildings.Values.First(b => b.Id == buildingId).Level;
    }

    [Fact]
    public void UpgradeABuildingThenSpeedItUpCompleteItForFreeOrCancelIt()
    {
        Game(() =>
        {
            // The castle to level 2: the price shown is taken, then the free completion ends it.
            var at = DateTime.Now;
            int wood = Count(ResourceType.Wood, at);
            var improve = OpenBuilding<BuildingImproveBlock>(1);
            Assert.Equal("Cost of improve 2", improve.ImproveText);
            improve.ImproveClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 1));
            Moved(ResourceType.Wood, wood, at, -300);
            var progress = Find<BuildingProgressBlock>(PanelManager.Instance.ActivePanel);
            Assert.True(Wait(() => progress.Visible && progress.FreeBoostEnabled));
            Assert.Equal("Building " + Language.Buildings.Name[1].Value + " is improved up to level 2", progress.Title);
            Assert.Matches(@"^\d+(h|min|s)( \d+(min|s))?$", progress.TimeLeft);
            progress.FreeBoostClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 0 && Level(1) == 2));
            PanelManager.CloseAll();

            // The sawmill to level 2, cancelled through the progress block's dialog: the price comes back.
            at = DateTime.Now;
            wood = Count(ResourceType.Wood, at);
            OpenBuilding<BuildingImproveBlock>(2).ImproveClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 1));
            Find<BuildingProgressBlock>(PanelManager.Instance.ActivePanel).CancelClick();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 0));
            Moved(ResourceType.Wood, wood, at, 0);
            Assert.Equal(1, Level(2));
            PanelManager.CloseAll();

            // Again, sped up for gold in the speed-up panel: the item, bought for its price, ends the
            // sawmill's level.
            int money = Core.Game.User.Money;
            OpenBuilding<BuildingImproveBlock>(2).ImproveClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 1));
            Find<BuildingProgressBlock>(PanelManager.Instance.ActivePanel).BoostClick();
            // The hour's speed-up, not owned, is offered for gold.
            var offer = All<ResourceItem>(Opened<BuildingSpeedupPanel>()).Find(i => i.Item.Id == 102);
            Assert.True(offer.BuyAndUseButtonVisible);
            offer.BuyAndUse();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 0 && Level(2) == 2));
            Assert.Equal(money - offer.Item.RealMoney, Core.Game.User.Money);
        });
    }

    [Fact]
    public void DisassembleABuildingThenCancelOrCompleteIt()
    {
        Game(() =>
        {
            OpenBuilding<BuildingRemoveBlock>(5).RemoveBuilding();
            Find<DeleteBuildingDisassembleBlock>(Opened<DeleteBuildingDialog>()).ApplyClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 1));
            PanelManager.CloseAll();

            // The one builder removes it: improving the castle opens the busy dialog, which shows the
            // removal and offers a second builder.
            OpenBuilding<BuildingImproveBlock>(1).ImproveClick();
            var busy = Opened<BuildingIsInProcessDialog>();
            Assert.Equal(string.Format(Language.Message.RemovingBuilding, Language.Buildings.Name[5]), Find<BuildingInProcessBlock>(busy).Title);
            Assert.NotNull(Find<HireSecondBuilderBlock>(busy));
            PanelManager.CloseAll();

            var progress = OpenBuilding<BuildingProgressBlock>(5);
            Assert.True(Wait(() => progress.Visible));
            Assert.Equal(Language.BuildingInfo.BuildingsRemovalInProgress, progress.Title);
            progress.CancelClick();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 0));
            Assert.NotNull(BuildingAt(13));
            PanelManager.CloseAll();

            // Completed for free.
            OpenBuilding<BuildingRemoveBlock>(5).RemoveBuilding();
            Find<DeleteBuildingDisassembleBlock>(Opened<DeleteBuildingDialog>()).ApplyClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 1));
            PanelManager.CloseAll();
            progress = OpenBuilding<BuildingProgressBlock>(5);
            Assert.True(Wait(() => progress.Visible && progress.FreeBoostEnabled));
            progress.FreeBoostClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 0 && BuildingAt(13) == null));
            PanelManager.CloseAll();

            // Without its farm the city makes no food for its units: the barracks' forces tab warns of it.
            var noFood = NoFoodMessage();
            Assert.True(Wait(() => noFood.Visible));
            PanelManager.CloseAll();

            // Sped up with a speed-up item: one item less.
            OpenBuilding<BuildingRemoveBlock>(4).RemoveBuilding();
            Find<DeleteBuildingDisassembleBlock>(Opened<DeleteBuildingDialog>()).ApplyClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 1));
            PanelManager.CloseAll();
            OpenBuilding<BuildingProgressBlock>(4).BoostClick();
            Find<ResourceItem>(Opened<BuildingSpeedupPanel>()).Use();
            Assert.True(Wait(() => City.DestroyQueue.Count == 0 && BuildingAt(12) == null));
            Assert.Equal(1, DataHelper.GetUserItem(100).Count);
            PanelManager.CloseAll();

            // Burnt at once with the fire torch bought for its price: the torch is used up.
            int money = Core.Game.User.Money;
            OpenBuilding<BuildingRemoveBlock>(3).RemoveBuilding();
            Find<DeleteBuildingDestroyBlock>(Opened<DeleteBuildingDialog>()).BuyAndApplyClick();
            Assert.True(Wait(() => BuildingAt(11) == null));
            Assert.Equal(money - DataHelper.GetItemInfo(ItemType.FireTorch).RealMoney, Core.Game.User.Money);
            Assert.Null(DataHelper.GetUserItem(ItemType.FireTorch));
        });
    }

    [Fact]
    public void RequirementsAndPricesAreShownAndTooFewResourcesOrAnUnmetRequirementAreRefused()
    {
        Game(() =>
        {
            // The sawmill's level 2 needs the castle at level 2: no offer to improve, the requirement shown.
            var panel = Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[2]));
            Assert.False(Find<BuildingImproveBlock>(panel).Visible);
            var requirements = Find<BuildingRequirementsBlock>(panel);
            Assert.True(requirements.Visible);
            Assert.Equal("Requirement improve 2", requirements.RequirementsText);
            PanelManager.CloseAll();

            // The castle's level 2 costs 300 wood and 150 stone; with 10 wood the resources shop opens instead.
            var improve = OpenBuilding<BuildingImproveBlock>(1);
            Assert.Contains("300", improve.WoodPrice);
            Assert.Contains("150", improve.StonePrice);
            DataHelper.GetResource(ResourceType.Wood).Value = 10;
            improve.ImproveClick();
            Opened<ResourcesShopPanel>();
            Start.Run(1);
            Assert.Empty(City.BuildingsQueue);
        });
    }

    [Fact]
    public void HireASecondBuilder()
    {
        Game(() =>
        {
            // One builder: while the castle is improved, removing the farm opens the busy dialog, which offers a second one.
            OpenBuilding<BuildingImproveBlock>(1).ImproveClick();
            Assert.True(Wait(() => City.BuildingsQueue.Count == 1));
            PanelManager.CloseAll();
            OpenBuilding<BuildingRemoveBlock>(5).RemoveBuilding();
            Find<DeleteBuildingDisassembleBlock>(Opened<DeleteBuildingDialog>()).ApplyClick();
            var offer = Find<HireSecondBuilderBlock>(Opened<BuildingIsInProcessDialog>());
            Assert.Empty(City.DestroyQueue);

            // The hire offer's click: the second builder item used from the hire panel.
            offer.OnHireClick();
            Find<ResourceItem>(Opened<HireSecondBuilderPanel>()).Use();
            Assert.True(Wait(() => Core.Game.User.Boosts.ContainsKey(BoostType.P35_ExtendedMegaBuildTimeBoost)));
            Assert.Null(DataHelper.GetUserItem(50));
            // The hire panel and the busy dialog, its offer taken, close by themselves.
            Assert.True(Wait(() => PanelManager.Instance.ActivePanel is DeleteBuildingDialog));
            PanelManager.CloseAll();

            OpenBuilding<BuildingRemoveBlock>(5).RemoveBuilding();
            Find<DeleteBuildingDisassembleBlock>(Opened<DeleteBuildingDialog>()).ApplyClick();
            Assert.True(Wait(() => City.DestroyQueue.Count == 1 && City.BuildingsQueue.Count == 1));
        });
    }

    [Fact]
    public void RenameTheCityFromTheCastlesProfile()
    {
        Game(() =>
        {
            var panel = Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[1], 1));
            TownInfoBlock town = null;
            Assert.True(Wait(() => (town = Find<TownInfoBlock>(panel)) != null));
            Assert.Equal("Asgard", town.TownName);
            town.ChangeNameClick();
            var block = Find<ChangeTownNameBlock>(Opened("ChangeTownNamePanel"));

            // An empty name (spaces only) is refused with the dialog asking for a name; nothing is sent.
            block.TownNameInput = "   ";
            block.BuyAndUse();
            Assert.Contains(Language.Message.EnterNewNameOfCity, Find<AlertContentElements>(Opened<AlertDialog>()).InformationText);
            PanelManager.Back();

            // Too short, or unchanged: refused the same way.
            block.TownNameInput = "Ab";
            block.BuyAndUse();
            Assert.Contains(Language.Message.YouHaveToEnterAtLeast3Symbols, Find<AlertContentElements>(Opened<AlertDialog>()).InformationText);
            PanelManager.Back();
            block.TownNameInput = "Asgard";
            block.BuyAndUse();
            Assert.Contains(Language.Message.YouHaventMadeAnyChangesToNameOfCity, Find<AlertContentElements>(Opened<AlertDialog>()).InformationText);
            PanelManager.Back();
            Start.Run(0.5);
            Assert.Equal("Asgard", City.Name);

            // For gold: the name in the city, the profile and the castle's block; the item's price taken.
            int money = Core.Game.User.Money;
            block.TownNameInput = "  Hall  of   Odin ";
            block.BuyAndUse();
            Assert.True(Wait(() => City.Name == "Hall of Odin"));
            Assert.Equal("Hall of Odin", town.TownName);
            Assert.Equal(money - DataHelper.GetItemInfo(ItemType.RenameCity).RealMoney, Core.Game.User.Money);
        });
    }

    /// <summary>
    /// An empty place of the world map clicked: the location dialog with its block for moving the city there.
    /// </summary>
    private static WorldCityEmptyDescriptionBlock MoveBlock(Point place)
    {
        // The last move's dialog closes itself when the move's command is answered, which may come a frame
        // after the city's new place: the next place is clicked once that is over, as a player would.
        Assert.True(Wait(() => !Server.BasePlugin.IsWaitCommand));
        PanelManager.CloseAll();
        Core.Game.KingdomManager.LocationClicked(place);
        var block = Find<WorldCityEmptyDescriptionBlock>(Opened<WorldLocationDialog>());
        Assert.NotNull(block);
        return block;
    }

    [Fact]
    public void MoveTheCityToAnEmptyPlaceOfTheWorldMap()
    {
        Game(() =>
        {
            // The map's configs, as the world view preloads them before it shows a kingdom.
            Core.Game.StartCoroutine(KingdomHelper.PreloadResources());
            Assert.True(Wait(() => KingdomHelper.preloadedConfigs.ContainsKey(KingdomHelper.CONFIGS_PREFIX + "1")));

            // The newcomer's move item comes first: the move into the kingdom of the place.
            var block = MoveBlock(new Point(130, 250, 1));
            Assert.Equal(Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x1", block.Count);
            block.Use();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.Point.X == 130 && City.Point.Y == 250 && City.KingdomId == 1));
            Assert.Null(DataHelper.GetUserItem(ItemType.CityMovingNoobie));

            // Then the city move item.
            block = MoveBlock(new Point(132, 252, 1));
            Assert.True(block.hasItem);
            block.Use();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.Point.X == 132 && City.Point.Y == 252));
            Assert.Null(DataHelper.GetUserItem(ItemType.CityMoving));

            // Without items, for gold: too little gold is refused with the way to the bank, enough is taken.
            block = MoveBlock(new Point(134, 254, 1));
            Assert.False(block.hasItem);
            int money = Core.Game.User.Money;
            Core.Game.User.Money = 50;
            block.BuyAndUse();
            Assert.Contains(Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                Find<AlertContentElements>(Opened<AlertDialog>()).InformationText);
            PanelManager.Back();
            Core.Game.User.Money = money;
            block.BuyAndUse();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.Point.X == 134 && City.Point.Y == 254));
            Assert.Equal(money - DataHelper.GetItemInfo(ItemType.CityMoving).RealMoney, Core.Game.User.Money);
        });
    }

    private static int Units(UnitId id)
    {
        var unit = DataHelper.GetUnitById(id, City.Id);
        return unit != null ? unit.Count : 0;
    }

    /// <summary>
    /// The barracks' forces tab, then the unit's card clicked: the unit panel with training and dismissal.
    /// </summary>
    private static DynamicPanel OpenUnit(UnitId id)
    {
        var list = Find<BarrackUnitListContent>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[6], 1)));
        // One card per unit of the dictionary, in its order.
        var item = FindAll<BarrackUnitListItem>(list)[Core.Game.Dictionary.Units.Keys.ToList().IndexOf(id)];
        item.ItemClick();
        return Opened<UnitPanel>();
    }

    /// <summary>
    /// The no-food message of the barracks' forces tab.
    /// </summary>
    private static BarrackNoFoodMessageBlock NoFoodMessage()
    {
        return Find<BarrackNoFoodMessageBlock>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[6], 1)));
    }

    private static System.Collections.Generic.List<T> FindAll<T>(DynamicControl control) where T : DynamicControl
    {
        var result = new System.Collections.Generic.List<T>();
        if (control is T)
            result.Add((T)control);
        for (int i = 0; control.GetChild(i) != null; i++)
            result.AddRange(FindAll<T>(control.GetChild(i)));
        return result;
    }

    [Fact]
    public void TrainUnitsThenSpeedUpOrCancelTheQueueAndDismissUnits()
    {
        Game(() =>
        {
            // 5 warriors for food and metal: 30 and 20 each, as the block shows.
            var at = DateTime.Now;
            int food = Count(ResourceType.Food, at);
            var train = Find<BarrackTrainBlock>(OpenUnit(UnitId.Warrior1));
            train.SelectedUnitsNumber = 5;
            Start.Run(0.2);
            Assert.Contains("150", train.FoodPrice);
            Assert.Contains("100", train.MetalPrice);
            train.ImproveClick();
            Assert.True(Wait(() => City.UnitsQueue.Count == 1));
            Moved(ResourceType.Food, food, at, -150);
            Assert.False(Find<BarrackMessageBlock>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[6], 2))).Visible);

            // Removing the barracks while they train opens the barrack-full dialog.
            PanelManager.CloseAll();
            Find<BuildingRemoveBlock>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[6]))).RemoveBuilding();
            Opened<BarrackFullDialog>();
            PanelManager.CloseAll();

            // Cancelled from the unit's progress block: the price comes back.
            var progress = Find<UnitProgressBlock>(OpenUnit(UnitId.Warrior1));
            progress.CancelClick();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => City.UnitsQueue.Count == 0));
            Moved(ResourceType.Food, food, at, 0);
            Assert.Equal(20, Units(UnitId.Warrior1));
            PanelManager.CloseAll();

            // Trained again and sped up with minute items bought for gold: the first leaves 40 of the 100
            // seconds, the second ends it: 25 warriors.
            train = Find<BarrackTrainBlock>(OpenUnit(UnitId.Warrior1));
            train.SelectedUnitsNumber = 5;
            train.ImproveClick();
            Assert.True(Wait(() => City.UnitsQueue.Count == 1));
            PanelManager.CloseAll();
            int money = Core.Game.User.Money;
            Find<UnitProgressBlock>(OpenUnit(UnitId.Warrior1)).BoostClick();
            Opened<UnitTrainingSpeedupPanel>();
            var minute = Start.Open<ResourceItem>(i => i.Item != null && i.Item.Id == 100);
            minute.BuyAndUse();
            Assert.True(Wait(() => City.UnitsQueue.Values.Single().RemainingTime < 45 && !Server.BasePlugin.IsWaitCommand));
            Assert.Equal(money - minute.Item.RealMoney, Core.Game.User.Money);
            minute.BuyAndUse();
            Assert.True(Wait(() => City.UnitsQueue.Count == 0 && Units(UnitId.Warrior1) == 25));
            Assert.Equal(money - 2 * minute.Item.RealMoney, Core.Game.User.Money);
            PanelManager.CloseAll();

            // 35 units eat 1,260 food an hour.
            Assert.Equal(1260, DataHelper.GetResource(ResourceType.Food).UnitsGainHour);

            // 3 dismissed through the confirmation dialog: 32 eat far less than the farm's 360,000 an hour,
            // no warning.
            var remove = Find<BarrackRemoveUnitBlock>(OpenUnit(UnitId.Warrior1));
            // Plus at all 25 warriors stays at 25.
            remove.SelectedUnitsNumber = 25;
            remove.PlusClick();
            Assert.Equal("25", remove.SelectedUnitsText);
            remove.SelectedUnitsNumber = 3;
            remove.ImproveClick();
            Find<BarrackRemoveControl>(Opened<BarrackRemoveDialog>()).SpeedUpClick();
            Assert.True(Wait(() => Units(UnitId.Warrior1) == 22));
            PanelManager.CloseAll();
            var noFood = NoFoodMessage();
            Assert.True(Wait(() => !noFood.Visible));
        });
    }

    /// <summary>
    /// No control of the client calls UnitPlugin.Hide or Unhide: the plugin's calls, as the units manager hears them.
    /// </summary>
    [Fact]
    public void HideUnitsAndShowThemAgain()
    {
        Game(() =>
        {
            Core.Server.Unit.Hide(City.Id, new System.Collections.Generic.Dictionary<UnitId, int> { { UnitId.Archer1, 4 } });
            Assert.True(Wait(() => Units(UnitId.Archer1) == 6 && City.HidedUnits.ContainsKey(UnitId.Archer1)));
            Assert.Equal(4, City.HidedUnits[UnitId.Archer1].Count);

            Core.Server.Unit.Unhide(City.Id, new System.Collections.Generic.Dictionary<UnitId, int> { { UnitId.Archer1, 4 } });
            Assert.True(Wait(() => Units(UnitId.Archer1) == 10 && !City.HidedUnits.ContainsKey(UnitId.Archer1)));
        });
    }

    private static int Wounded(UnitId id)
    {
        int count;
        return Core.Game.User.RecoveryUnits.TryGetValue(id, out count) ? count : 0;
    }

    [Fact]
    public void RecoverWoundedInTheHospitalThenSpeedUpCancelOrDismiss()
    {
        Game(() =>
        {
            // 3 of the 5 wounded warriors, for 10 food each.
            var at = DateTime.Now;
            int food = Count(ResourceType.Food, at);
            var hospital = City.Buildings.Values.First(b => b.Id == 12);
            var content = Find<HospitalContent>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(hospital, 1)));
            Assert.Equal(5, Wounded(UnitId.Warrior1));
            Find<HospitalUnitItem>(content).SelectedUnitsNumber = 3;
            Assert.Equal("3", content.DonatePrice);
            content.RecoverClick();
            Assert.True(Wait(() => Core.Game.User.RecoveryQueue.Count == 1));
            Assert.Equal(2, Wounded(UnitId.Warrior1));
            Moved(ResourceType.Food, food, at, -30);

            // Sped up for gold: the minute item's price taken, the 3 are back among the units.
            var progress = Find<ProgressBlock>(content);
            Assert.True(Wait(() => progress.Visible));
            progress.BoostClick();
            int money = Core.Game.User.Money;
            Opened<HospitalSpeedupPanel>();
            var minute = Start.Open<ResourceItem>(i => i.Item != null && i.Item.Id == 100);
            minute.BuyAndUse();
            Assert.True(Wait(() => Core.Game.User.RecoveryQueue.Count == 0 && Units(UnitId.Warrior1) == 23));
            Assert.Equal(money - minute.Item.RealMoney, Core.Game.User.Money);
            PanelManager.CloseAll();

            // The other 2, cancelled: wounded again.
            content = Find<HospitalContent>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(hospital, 1)));
            Find<HospitalUnitItem>(content).SelectedUnitsNumber = 2;
            content.RecoverClick();
            Assert.True(Wait(() => Core.Game.User.RecoveryQueue.Count == 1 && Wounded(UnitId.Warrior1) == 0));
            progress = Find<ProgressBlock>(content);
            Assert.True(Wait(() => progress.Visible));
            progress.CancelClick();
            Find<AlertContentElements>(Opened<AlertDialog>()).YesClick();
            Assert.True(Wait(() => Core.Game.User.RecoveryQueue.Count == 0 && Wounded(UnitId.Warrior1) == 2));

            // One healed at once for the gold the hospital shows.
            Find<HospitalUnitItem>(content).SelectedUnitsNumber = 1;
            money = Core.Game.User.Money;
            int price = int.Parse(content.DonatePrice);
            content.DonateRecoverClick();
            Assert.True(Wait(() => Wounded(UnitId.Warrior1) == 1 && Units(UnitId.Warrior1) == 24));
            Assert.Equal(money - price, Core.Game.User.Money);

            // Dismissed (no control calls RecoveryPlugin.RemoveUnit: the plugin's call).
            Core.Server.Recovery.RemoveUnit(City.Id, UnitId.Warrior1);
            Assert.True(Wait(() => Wounded(UnitId.Warrior1) == 0));
        });
    }

    [Fact]
    public void TakeTheDailyBonusFromTheChest()
    {
        Game(() =>
        {
            // The chest is ready: a click opens its panel with the prize, the dictionary's award 1.
            Assert.True(Wait(() => Core.Game.DailyBonusManager.DailyBonus != null));
            int money = Core.Game.User.Money;
            Ngui.gui.Common.ChestClick();
            var chest = Find<ChestBlock>(Opened<ChestPanel>());
            Assert.True(chest.PrizeEnabled);
            Assert.Equal(1, chest.PrizeState);

            // Taken: the item and the gold, and the next bonus a day later.
            chest.GetPrizeClick();
            Assert.True(Wait(() => Core.Game.User.Money == money + 5));
            Assert.Equal(1, DataHelper.GetUserItem(24).Count);
            Assert.True(Wait(() => Core.Game.DailyBonusManager.DailyBonus.RemainingTime > 3600));

            // Not ready yet: the chest's panel shows the time left, the prize can't be taken.
            Ngui.gui.Common.ChestClick();
            chest = Find<ChestBlock>(Opened<ChestPanel>());
            Assert.False(chest.PrizeEnabled);
            Assert.Equal(2, chest.PrizeState);
        });
    }

    [Fact]
    public void TheCastlesStatisticsShowTheCitysProductionStorageAndBuildingBonuses()
    {
        Game(() =>
        {
            // A second sawmill, the manor and the wall on their places, each bought at once for the gold its
            // panel shows.
            foreach (var place in new[] { new[] { 14, 2 }, new[] { 27, 15 }, new[] { 3, 14 } })
            {
                var block = Find<BuildingImproveBlock>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Id, place[0], Core.Game.Dictionary.Buildings[place[1]])));
                int money = Core.Game.User.Money;
                int price = int.Parse(block.DonatePrice);
                block.DonateImproveClick();
                Assert.True(Wait(() => BuildingAt(place[0]) != null && BuildingAt(place[0]).Level == 1));
                Assert.Equal(money - price, Core.Game.User.Money);
            }

            // Production per hour of each resource, once the user's statistics have come: the wood of two
            // sawmills at the dictionary's rate, 100 a second each, and the manor's silver, 10 a second.
            var statistics = Find<TownStatisticsContent>(Opened<BuildingPanel>(() => PanelManager.OpenBuildingPanel(City.Buildings[1], 2)));
            Assert.True(Wait(() => FindAll<TownResourceStatisticsItem>(statistics).Count == 5));
            var wood = FindAll<TownResourceStatisticsItem>(statistics)[1];
            Assert.Equal("720,000 per hour", wood.Count);
            Assert.Equal("36,000 per hour", FindAll<TownResourceStatisticsItem>(statistics)[4].Count);

            // The wood's page: production, stock and storage capacity (the start's 20,000 and each sawmill's 1,000).
            wood.Click();
            var rows = FindAll<DetailTownStatisticsItem>(statistics);
            Func<string, string> value = caption => rows.First(r => r.ItemCaption == caption).ItemValue;
            Assert.Equal("720,000", value(Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour));
            Assert.Equal("22,000", value(Language.Stronghold_Statistics_AnyResourse_Screen.Capacity));
            Assert.Equal(Helper.FormatNumberWithSeparator(DataHelper.GetResource(ResourceType.Wood).Value, 0, ","),
                value(Language.Stronghold_Statistics_AnyResourse_Screen.InStock));

            // Back to the list, then the food's page: the farm's 360,000 an hour, less the 1,080 the 30 units eat.
            Assert.True(statistics.Back());
            FindAll<TownResourceStatisticsItem>(statistics)[0].Click();
            rows = FindAll<DetailTownStatisticsItem>(statistics);
            Assert.Equal("360,000", value(Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHour));
            Assert.Equal("[ff0000]-1,080[-]", value(Language.Stronghold_Statistics_AnyResourse_Screen.ConsumptionOfFoodByArmy));
            Assert.Equal("358,920", value(Language.Stronghold_Statistics_AnyResourse_Screen.ProductionPerHourIncludingConsumption));

            // The buildings' bonuses: the wall's defence and the manor's training speed, 5% each at level 1.
            Assert.True(statistics.Back());
            Find<TownBonusStatisticsItem>(statistics).Click();
            rows = FindAll<DetailTownStatisticsItem>(statistics);
            Assert.Equal("+5%", value(Language.RewardForBuildingsImprovement.DefenceCityBonus));
            Assert.Equal("+5%", value(Language.Stronghold_Statistics_BonusesOfBuildings_Screen.SpeedOfTrainingWarriors));
        });
    }

    [Fact]
    public void TheServerRefusesTrainingBeyondTheResourcesWithAWarning()
    {
        Game(() =>
        {
            // 1000 warriors cost 30,000 food: UserWarning.ResourceNotEnough, shown as its warning text.
            Core.Server.Unit.Buy(City.Id, UnitId.Warrior1, 1000, ObtainType.Virtual);
            var alert = Find<AlertContentElements>(Opened<AlertDialog>());
            Assert.Contains((string)Language.Message.Warnings[(int)UserWarning.ResourceNotEnough - 1000], alert.InformationText);
            Assert.Empty(City.UnitsQueue);
            Assert.True(Core.Game.IsStarted);
        });
    }
}
