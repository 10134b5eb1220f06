/*
 * Shows the cost, time and buttons for learning or upgrading one research, and sends the request
 * paid in resources or in money. The research type comes from the data key "researchType", and the
 * user's level plus one is the target level for every price, time and problem lookup. UpdateView
 * runs on building and research updates. It either hides the block, redirects the screen to a
 * parent research, or fills the prices, passing tar along with the other prices to the price
 * holder.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchImproveBlock : ImproveBlock
{
	private ResearchImproveBlockPriceHolder _priceHolder;

	public ResearchImproveBlock() : base("Blocks/Improve")
	{
	}

	protected override void CreateControls()
	{
		_priceHolder = new ResearchImproveBlockPriceHolder();
		AddChild(_priceHolder);

		base.CreateControls();
	}

	/// <summary>
	/// Blocks a new research while the queue is busy. With the speed-up boost active, one queued
	/// research is still allowed. With the boost available but inactive, any queued research
	/// blocks. Without the boost option, an alert offers a jump to the queued research.
	/// </summary>
	public override void ImproveClick()
	{
		base.ImproveClick();

		if (Core.Game.User.ResearchQueue.Count > 0)
		{	
			if (DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.ResearchFasterAndMoreProgress))
			{ // есть бонус на ускорение
				if (Core.Game.User.Boosts.ContainsKey(BoostType.ResearchFasterAndMoreProgress))
				{ // есть активный бонус
					if (Core.Game.User.ResearchQueue.Count > 1)
					{
						PanelManager.OpenResearchIsInProcessDialog();
						return;
					}
				}
				else
				{ // нет активного бонуса
					if (Core.Game.User.ResearchQueue.Count > 0)
					{
						PanelManager.OpenResearchIsInProcessDialog();
						return;
					}
				}
			}
			else
			{
				// нет бонуса на ускорение
				PanelManager.OpenAlertDialog(Language.Researches_Dialog.ResearchInProgress, 
												Language.Researches_Dialog.YouCantResearchNowAnotherOneIsInProgress, 
												() => {	DictionaryInfo.Research data = null;
															// Takes only the first queue entry, closes the
															// alert, then opens the research screen at that
															// research for the current city, passing this
															// block's research type as the last argument.
															foreach (KeyValuePair<int, Data.ResearchData> iter in Core.Game.User.ResearchQueue)
															{
																data = iter.Value.Research;
																break;
															}
															PanelManager.Back();
															if (data != null)
															{
																PanelManager.OpenResearches(Core.Game.User.CurrentCityId, data.Type, -1, false, Data.Get<ResearchType>("researchType"));
															}
														}, 
												Language.Common.GoTo, 
												PanelManager.Back, 
												Language.Common.Close, 
												false);
				return;
			}
		}

		ResearchType researchType = Data.Get<ResearchType>("researchType");
		var level = DataHelper.GetUserResearchLevel(researchType);
		var problemInfo = DataHelper.GetUpgradeProblems(researchType, level + 1);
		if (problemInfo != null && problemInfo.Prices.Count == 0)
		{ // хватает ресурсов
			// Level 0 means a first learn; higher levels are upgrades.
			if (level > 0)
			{
				Core.Server.Research.Upgrade(researchType, ObtainType.Free);
			}
			else
			{
				Core.Server.Research.Learn(researchType, ObtainType.Free);
			}
		}
		else
		{ // не хватает ресурсов
			// The buy panel receives what the next level needs.
			PanelManager.OpenResourceBuyPanel(Data.CityId, DataHelper.GetUpgradeObtains(researchType, level+1));
		}
	}

	/// <summary>
	/// Pays for the next level with money. A negative price or too little money records a deposit
	/// trigger with the research type number and opens the not-enough-money dialog. The end sound
	/// plays right after the request is sent.
	/// </summary>
	public override void DonateImproveClick()
	{
		base.DonateImproveClick();

		ResearchType researchType = Data.Get<ResearchType>("researchType");
		var level = DataHelper.GetUserResearchLevel(researchType);
		int price = DataHelper.GetUpgradeMoney(researchType, level+1);
		if (price < 0)
		{
			BillingStatistics.SetTriggerType(DepositTriggerType.ResearchImprove, ((int)researchType).ToString());
			PanelManager.OpenNotEnoughtMoneyDialog();
			return;
		}
		
		if (Core.Game.User.Money < price)
		{
			BillingStatistics.SetTriggerType(DepositTriggerType.ResearchImprove, ((int)researchType).ToString());
			PanelManager.OpenNotEnoughtMoneyDialog();
			return;
		}

		if (level > 0)
		{
			Core.Server.Research.Upgrade(researchType, ObtainType.Donate);
		}
		else
		{
			Core.Server.Research.Learn(researchType, ObtainType.Donate);
		}

		SoundManager.Instance.PlaySoundByName("research_end");
	}

	private void UpdateView()
	{
		if (Data == null)
			return;
		
		var type = Data.Get<ResearchType>("researchType");
		var inqueue = ResearchManager.FindResearchQueueByType(type);
		// A queued research hides this block; ResearchProgressBlock shows in that case.
		if (inqueue != null)
		{
			Visible = false;
			return;
		}

		var userReseachLevel = DataHelper.GetUserResearchLevel(type);
		var requiredLevel = Data.Get<int>("requiredLevel");
		
		// When "requiredLevel" is unset (0 or less) or not yet reached, the block stays only if
		// the next level has no unmet requirements.
		if (requiredLevel <= 0 || userReseachLevel < requiredLevel)
		{
			var problemInfo = DataHelper.GetUpgradeProblems(type, userReseachLevel + 1);
			
			if (problemInfo == null || problemInfo.Requirements.Count > 0)
			{
				Visible = false;
				return;
			}
		}
		else
		{
			// Once the level is reached, the screen moves to the parent research saved under
			// "class_" and "requiredLevel_" keys suffixed with the current Data.ResearchType.
			// Without those keys the whole panel closes.
			if (!Data.Contain("class_" + Data.ResearchType))
			{
				PanelManager.Close(ParentPanel);
				return;
			}
			
			var parentType = Data.Get<ResearchType>("class_" + Data.ResearchType);
			var parentReqLevel = Data.Get<int>("requiredLevel_" + Data.ResearchType);
			// The keys are consumed, and the parent's required level becomes the new
			// "requiredLevel".
			Data.Remove("class_" + Data.ResearchType);
			Data.Remove("requiredLevel_" + Data.ResearchType);
			Data.Set("requiredLevel", parentReqLevel);
			
			var researchInfo = DataHelper.GetResearch(Data.ResearchType);
			var carretResearchInfo = DataHelper.GetResearch(parentType);
			var content = FindParent<ResearchContent>();
			
			// One Back leaves the detail view. When the parent is in another class, a second Back
			// returns to the list and that class is selected immediately, before the parent
			// research opens.
			content.Back();
			if (researchInfo.Class != carretResearchInfo.Class)
			{
				content.Back();
				content.SelectClass(carretResearchInfo.Class, true);
			}
			content.SelectResearch(parentType);
			
			return;
		}

		Visible = true;
		var problem = DataHelper.GetUpgradeProblems(type, userReseachLevel + 1);
		// Improve is enabled only with no unmet requirements and an empty research queue.
		CanImprove = problem.Requirements.Count == 0 && Core.Game.User.ResearchQueue.Count == 0;

		var foodPrice = DataHelper.GetUpgradePrice(type, userReseachLevel + 1, ResourceType.Food);
		FoodPrice = GetPriceValue(ResourceType.Food, foodPrice, null);
		var woodPrice = DataHelper.GetUpgradePrice(type, userReseachLevel + 1, ResourceType.Wood);
		WoodPrice = GetPriceValue(ResourceType.Wood, woodPrice, null);
		var metalPrice = DataHelper.GetUpgradePrice(type, userReseachLevel + 1, ResourceType.Metal);
		MetalPrice = GetPriceValue(ResourceType.Metal, metalPrice, null);
		var stonePrice = DataHelper.GetUpgradePrice(type, userReseachLevel + 1, ResourceType.Stone);
		StonePrice = GetPriceValue(ResourceType.Stone, stonePrice, null);
		var tarPrice = DataHelper.GetUpgradePrice(type, userReseachLevel + 1, ResourceType.Tar);
		
		_priceHolder.SetPrices(foodPrice, woodPrice, metalPrice, stonePrice, tarPrice, null);

		var time = DataHelper.GetUpgradeTime(type, userReseachLevel + 1);
		var bonus = DataHelper.GetHeroBonusValue(HeroSkillsType.Knowlegedable) + DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.Academy, DictionaryInfo.BuildingBonusType.ResearchSpeed, Data.CityId);
		var boost = Math.Min(100, DataHelper.GetBoostBonus(DataHelper.ItemTypeToBoostType(ItemType.ResearchFasterAndMoreProgress))) * 0.01f;
		// For example, time 1000 s, a hero-plus-Academy bonus of 25 and a boost of 20 give 1000 /
		// 1.25 * 0.8 = 640 s. The boost percent is capped at 100, which makes the time zero.
		var fastTime = time / (1 + bonus * 0.01f) * (1-boost);
		ImproveTime = Helper.SecondsToString(fastTime, " ");

		DonatePrice = Helper.FormatNumberWithSeparator(DataHelper.GetUpgradeMoney(type, userReseachLevel + 1));

		ImproveText = string.Format(Language.Researches_Dialog.CostOfResearch, userReseachLevel + 1);
		LeftText = Language.Researches_Dialog.LearnForResources;
		RightText = Language.Researches_Dialog.SaveOnTimeAndResources;

		ImproveButtonText = Language.Common.Explore;
		DonateImproveButtonText = Language.Common.Explore;
	}

	protected override void BuildingsUpdated()
	{
		base.BuildingsUpdated();

		UpdateView();
	}

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();

		UpdateView();
	}
}
