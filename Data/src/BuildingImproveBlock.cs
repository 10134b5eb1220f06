/*
 * Runs the build/improve block of a building panel. It reads either an existing building record
 * ("buildingData") or a bare building definition ("building") from Data, and always targets the
 * next level, level + 1. CreateControls builds the resource price row. It adds an item price row
 * and an ItemsChanged subscription only when that level costs items, and Clean removes the
 * subscription. BuildingsUpdated recomputes visibility, prices, boosted build time and button
 * texts whenever buildings change. The click handlers check for pending commands, missing items
 * and missing resources, then send Build for an unbuilt placement or Upgrade for an existing
 * building.
 */
using UnityEngine;
using DictionaryInfo;
using System.Collections.Generic;
using static Language;
using System;
using Braredex.Vikings.Server.API.Dictionary;

public class BuildingImproveBlock : ImproveBlock
{
    /// <summary>
    /// Resource cost row; its OpenResource event is wired to OpenResourceHandler so clicks on a
    /// short resource open the buy panel.
    /// </summary>
    private BuildingImproveBlockPriceHolder _resourceHolder;
    /// <summary>
    /// Stays null unless the next level has item prices; ItemsChangedHandler and BuildingsUpdated
    /// check for null before using it.
    /// </summary>
    private BuildingImproveBlockPriceItemsHolder _itemsHolder;

    public BuildingImproveBlock() : base("Blocks/Improve")
    {
    }

    /// <summary>
    /// Opens the resource buy panel only if the building task check passes and the next level still
    /// lacks resources.
    /// </summary>
    public override void PriceHolderClick()
    {
        base.PriceHolderClick();
        if (!Core.Game.BuildingManager.CheckBuildingTask(Data.CityId))
            return;
       Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        // Without a building record, the definition stored under "building" is used and level
        // counts as 0, so the target is level 1, a new construction.
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;
        var problems = DataHelper.GetUpgradeProblems(Data.CityId, level + 1, building);
        //check if problems has no resource errors
        if (problems.Prices.Count == 0)
            return;
        //open resource buy dialog 
        PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(building, level + 1));
    }

    /// <summary>
    /// Order matters: guards first, then item shortfalls, then resource shortfalls, and only then
    /// the server request, so a request is never sent while something is missing.
    /// </summary>
    public override void ImproveClick()
    {
        base.ImproveClick();
        // Drops the click while a server command is still awaited or a panel is opening, so
        // repeated taps do not queue duplicate requests.
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
		
		if (!Core.Game.BuildingManager.CheckBuildingTask(Data.CityId))
			return;

        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;
      
        // Item prices are checked before resources: the first item the user lacks opens the item
        // shop and stops. For example, a price of 3 with 2 held opens the shop.
        var obtains = DataHelper.GetUpgradeObtains(building, level + 1);

        if (obtains != null && obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type == PriceType.Item)
                {
                    var itemPrice = prices[i] as ItemPrice;
                    if (itemPrice != null)
                    {
                        var item = DataHelper.GetUserItem(itemPrice.ItemId);
                        if (item == null)
                        {
                            //open buy item dialog
                            PanelManager.OpenRequirementItemShop(itemPrice);
                            return;
                        }
                        if (itemPrice.Value > item.Count)
                        {
                            //open buy item dialog
                            PanelManager.OpenRequirementItemShop(itemPrice);
                            return;
                        }
                    }
                }
            }
        }

        // With all items present, any resource shortfall opens the resource buy panel instead of
        // sending a request.
        var problems = DataHelper.GetUpgradeProblems(Data.CityId, level + 1, building);
        
        //check if problems has no resource errors
        if (problems != null && problems.Prices.Count > 0)
		{
			//open resource buy dialog 
			PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(building, level + 1));	
			return;
		}
		else if (!DataHelper.IsBuilded(buildingData))
			{
				// An unbuilt placement is built at level 1 for resources, and every panel is
				// closed after the request.
				Core.Server.Building.Build(Data.CityId, building.Id, Data.PlacementId, 1, ObtainType.Virtual);
				PanelManager.CloseAll();
			}
			else if (buildingData != null)
			{
				// An existing building is upgraded by its Key, with the panel left open so
				// BuildingsUpdated can show the queued state.
				Core.Server.Building.Upgrade(Data.CityId, buildingData.Key, ObtainType.Virtual);
			}
    }

    /// <summary>
    /// Called through the resource row when a short resource is clicked. Unlike PriceHolderClick,
    /// it skips the building task check and returns when problems is null.
    /// </summary>
    private void OpenResourceHandler()
    {
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        int level = buildingData != null ? buildingData.Level : 0;
        var problems = DataHelper.GetUpgradeProblems(Data.CityId, level + 1, building);
        //check if problems has no resource errors
        if (problems == null || problems.Prices.Count == 0)
            return;
        //open resource buy dialog 
        PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(building, level + 1));
    }

    /// <summary>
    /// Build or upgrade paid with money. The level is taken from buildingData only when it is
    /// built, so an unbuilt record prices level 1.
    /// </summary>
    public override void DonateImproveClick()
    {
        base.DonateImproveClick();
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        bool isBuilded = buildingData != null && DataHelper.IsBuilded(buildingData);
        int level = isBuilded
            ? buildingData.Level
            : 0;
        int price = DataHelper.GetUpgradeMoney(building, level + 1);

        // A negative money price means no money cost is defined for that level, so an alert is
        // shown instead of a request.
        if (price < 0)
        {
            PanelManager.OpenAlertDialog("Problem", "Can't be upgraded by donate: no information",
                PanelManager.Back, Language.Common.Close, null, null);
            return;
        }
        if (Core.Game.User.Money < price)
		
		{
			// Records a deposit trigger with the building id before the not-enough-money dialog
			// opens.
			BillingStatistics.SetTriggerType(DepositTriggerType.BuildingImprove, building.Id.ToString());
            PanelManager.OpenNotEnoughtMoneyDialog();
}
        else
        {
            // Same split as ImproveClick, but with ObtainType.Money: an unbuilt placement is built
            // at level 1 and panels close, otherwise it upgrades by Key.
            if (!isBuilded)
            {
                Core.Server.Building.Build(Data.CityId, building.Id, Data.PlacementId, 1, ObtainType.Money);
                PanelManager.CloseAll();
            }
            else
            {
                Core.Server.Building.Upgrade(Data.CityId, buildingData.Key, ObtainType.Money);
            }
            // The sound plays as soon as either request is sent, not when the server answers.
            SoundManager.Instance.PlaySoundByName("construction_end");
        }
    }

    protected override void CreateControls()
    {
        // The resource row is created before any price is known; BuildingsUpdated fills it later
        // through SetPrices.
        _resourceHolder = new BuildingImproveBlockPriceHolder();
        _resourceHolder.OpenResource += OpenResourceHandler;
        AddChild(_resourceHolder);

        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        bool isBuilded = buildingData != null && DataHelper.IsBuilded(buildingData);
        int level = isBuilded
            ? buildingData.Level
            : 0;
        var obtains = DataHelper.GetUpgradeObtains(building, level + 1);

        if (obtains != null && obtains.Virtual.Prices.Count > 0)
        {
            var prices = obtains.Virtual.Prices;
            // Maps item id to required count; Dictionary.Add throws if the same item id appears
            // twice in one price list.
            var dictr = new Dictionary<int, int>();
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type == PriceType.Item)
                {
                    var itemPrice = prices[i] as ItemPrice;
                    if (itemPrice != null)
                    {
                        dictr.Add(itemPrice.ItemId, itemPrice.Value);
                    }
                }
            }

            if (dictr.Count > 0)
            {
                _itemsHolder = new BuildingImproveBlockPriceItemsHolder();
                _itemsHolder.SetPrices(dictr);
                AddChild(_itemsHolder);

                // Subscribed only when item prices exist; Clean unsubscribes.
                Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
            }
        }

        Update();
        base.CreateControls();
    }

    /// <summary>
    /// Removing a handler that was never added does nothing in C#, so this is fine even when no
    /// item prices existed.
    /// </summary>
    public override void Clean()
    {
        Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
        base.Clean();
    }

    /// <summary>
    /// Rebuilds the item widgets so their red or normal coloring follows the user's new item
    /// counts.
    /// </summary>
    private void ItemsChangedHandler(UpdateTypes type,List<int> list)
    {
        if(Data == null || _itemsHolder == null)
            return;

        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        
        int level = buildingData != null ? buildingData.Level : 0;
        // At max level there is no next level to price, so the handler stops before indexing
        // Levels.
        if (level + 1 > building.MaxLevel)
            return;
        var prices = building.Levels[level + 1].Obtains.Virtual.Prices;
        var dictr = new Dictionary<int, int>();
        for (int i = 0; i < prices.Count; i++)
        {
            if (prices[i].Type == PriceType.Item)
            {
                var itemPrice = prices[i] as ItemPrice;
                if (itemPrice != null)
                {
                    dictr.Add(itemPrice.ItemId, itemPrice.Value);
                }
            }
        }

        // When the next level costs no items, the previous widgets are left as they are.
        if (dictr.Count > 0)
        {
            _itemsHolder.SetPrices(dictr);
        }
    }

    /// <summary>
    /// Recomputed on every building change: whether the block shows, whether it can improve, the
    /// prices, the time and the texts.
    /// </summary>
    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;
        CityData cityData = Core.Game.User.GetCity(Data.CityId);
        Data.BuildingData buildingData = Data.Get<Data.BuildingData>("buildingData");
        if (buildingData != null)
        {
            int requiredLevel = Data.Get<int>("requiredLevel");
            // Closes the parent panel once the building reaches the level the panel asked for. For
            // example, requiredLevel 5 closes it at level 5; a value of 0 or less turns this check
            // off.
            if (requiredLevel > 0 && buildingData.Level >= requiredLevel)
            {
                PanelManager.Close(ParentPanel);
                return;
            }


            // Hidden while this building is queued for construction or upgrade, or is being
            // demolished.
            Data.BuildingData queueBuilding = DataHelper.GetQueueBuilding(buildingData.Key, Data.CityId);
            Data.BuildingData destroyedBuilding = DataHelper.GetDestroyBuilding(buildingData.Key, Data.CityId);
            if (queueBuilding != null || destroyedBuilding != null)
            {
                Visible = false;
                return;
            }
        }
        Building building = buildingData != null ? buildingData.Building : Data.Get<Building>("building");
        if (building == null)
        {
            Visible = false;
            return;
        }

        //if building is singleton and is already builded
        if (building.Singleton)
        {
            // A singleton type that already exists somewhere hides the block on an unbuilt
            // placement, so a second copy cannot be started.
            var buildings = DataHelper.GetBuildingsByType(building.Type);
            if (!DataHelper.IsBuilded(buildingData) && buildings.Count >= 1)
            {
                Visible = false;
                return;
            }
        }

        int level = buildingData != null ? buildingData.Level : 0;
        var problems = DataHelper.GetUpgradeProblems(Data.CityId, level + 1, building);
        // Requirement problems hide the block. Otherwise improving is allowed only with an empty
        // city build queue, and the block shows only below MaxLevel.
        if (problems != null && problems.Requirements.Count > 0)
        {
            //if problems contains requirement errors
            if (problems.Requirements.Count > 0)
            {
                Visible = false;
                return;
            }
        }
        else
        {
            CanImprove = cityData.BuildingsQueue.Count == 0;
            Visible = level < building.MaxLevel;
        }

        // Each resource price is turned into a display value by GetPriceValue and also passed raw
        // to the resource row.
        int food = DataHelper.GetUpgradePrice(building, ResourceType.Food, level + 1);
        FoodPrice = GetPriceValue(ResourceType.Food, food);
        int wood = DataHelper.GetUpgradePrice(building, ResourceType.Wood, level + 1);
        WoodPrice = GetPriceValue(ResourceType.Wood, wood);
        int metal = DataHelper.GetUpgradePrice(building, ResourceType.Metal, level + 1);
        MetalPrice = GetPriceValue(ResourceType.Metal, metal);
        int stone = DataHelper.GetUpgradePrice(building, ResourceType.Stone, level + 1);
        StonePrice = GetPriceValue(ResourceType.Stone, stone);
        // Silver is passed as 0, so no silver widget is ever added here.
        _resourceHolder.SetPrices(food, wood, metal, stone, 0);
        // The level bound keeps Levels[level + 1] from being indexed past the last level.
        if (_itemsHolder != null && level + 1 <=  building.MaxLevel)
        {
            var prices = building.Levels[level + 1].Obtains.Virtual.Prices;
            var dictr = new Dictionary<int, int>();
            for (int i = 0; i < prices.Count; i++)
            {
                if (prices[i].Type == PriceType.Item)
                {
                    var itemPrice = prices[i] as ItemPrice;
                    if (itemPrice != null)
                    {
                        dictr.Add(itemPrice.ItemId, itemPrice.Value);
                    }
                }
            }

            if (dictr.Count > 0)
            {
                _itemsHolder.SetPrices(dictr);
            }
        }

        int time = DataHelper.GetUpgradeTime(building, level + 1);
        float boostActrResearch = DataHelper.GetUserResearchValue(ResearchType.Construction);
        float boostActrHero = DataHelper.GetHeroBonusValue(HeroSkillsType.BuildingSpeedUp);
        float boostFreyaGift = DataHelper.GetBoostBonus(BoostType.BuildSpeedup);

        // Research and hero bonuses add up and divide the time, and the gift boost, capped at 100,
        // cuts it by a percentage. For example, 1000 s with 20 + 30 gives 666.67, and a 10 boost
        // then gives 600; a boost of 100 or more gives 0.
        time = Mathf.RoundToInt(time / (1+(boostActrResearch+ boostActrHero) * 0.01f)  * (1- Mathf.Min(100,boostFreyaGift) * 0.01f));

        ImproveTime = Helper.SecondsToString(time, " ");

        DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(building, level + 1));
        // Level 0 shows build texts; otherwise improve texts are shown with the target level, so
        // level 3 shows the cost of level 4.
        if (level == 0)
        {
            ImproveText = BuildingInfo.CostOfConstraction;
            LeftText = BuildingInfo.BuildForResources;
            RightText = BuildingInfo.BuildForGold;
            ImproveButtonText = Common.Build;
            DonateImproveButtonText = Common.BuildNow;
        }
        else
        {
            ImproveText = String.Format(BuildingInfo.CostOfImprove, level + 1);
            LeftText = BuildingInfo.ImproveForResources;
            RightText = BuildingInfo.ImproveForGold;
            ImproveButtonText = Common.Improve;
            DonateImproveButtonText = Common.ImproveNow;
        }
    }
}
