namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values come from position, starting at Undefined = 0. Inserting or removing any member
    /// renumbers everything below it on both sides of the wire.
    /// </summary>
    public enum BonusType
    {
        Undefined,
        /// <summary>
        /// Resource order here is Food, Metal, Wood, Stone, Silver, unlike BoostType's Food, Wood,
        /// Metal, Stone, Silver. BoostProductionMetal is 2 while BoostType.ProductionMetal is 3, so
        /// a cast between them picks the wrong resource.
        /// </summary>
        BoostProductionFood, // Boost Production Modifier food
        BoostProductionMetal, // Boost Production Modifier metal
        BoostProductionWood, // Boost Production Modifier wood
        BoostProductionStone, // Boost Production Modifier stone
        BoostProductionSilver, // Boost Production Modifier silver
        BoostAttackIncrease, // Boost Attack Power Modifier
        BoostDefenceIncrease, // Boost Defense Power Modifier
        BoostUsageReduceResource, // Boost Resource Usage Modifier
        BoostHeroXp, // Boost Hero Gain Experience Modifier
        /// <summary>
        /// Research resource order is Stone, Metal, Wood, Food, starting at 10.
        /// </summary>
        ResearchStone, // Research Workshop 
        ResearchMetal, // Research Workshop 
        ResearchWood, // Research Workshop 
        ResearchFood, // Research Workshop
        ResearchConstruction, // Research Workshop
        ResearchTrain, // Research Workshop 
        ResearchMarchLoad, // Research Workshop
        ResearchMarchSpeed, // Research Workshop 
        ResearchDamageMelee, // Research Workshop  Tier +damage
        ResearchDamageRange, // Research Workshop  Tier +damage
        ResearchDamageKiller, // Research Workshop  Tier +damage
        ResearchDamageSiege, // Research Workshop  Tier +damage
        ResearchDamageCavalry, // Research Workshop  Tier +damage

        /// <summary>
        /// The defence block 23–27 repeats the damage block's unit order: Melee, Range, Killer,
        /// Siege, Cavalry.
        /// </summary>
        ResearchDefenceMelee, // Research Workshop  Tier -damage
        ResearchDefenceRange, // Research Workshop  Tier -damage
        ResearchDefenceKiller, // Research Workshop  Tier -damage
        ResearchDefenceSiege, // Research Workshop  Tier -damage
        ResearchDefenceCavalry, // Research Workshop  Tier -damage
        ResearchMarchMiningResources, // Research Workshop
        ResearchMarchMiningGold, // Research Workshop
        ResearchDamageSpy, // Research Workshop  Spy damage
        ResearchDefenceSpy, // Research Workshop  Spy -damage
        ResearchHealthUnits, // Research Workshop Unit -damage
        ResearchDefenceUnits, // Research Workshop Defense Tier -damage
        
        MarchUnitsQuantity, // Research Workshop
        
        /// <summary>
        /// Each cost block holds six entries in the order Melee, Range, Cavalry, Killer, Siege,
        /// Spy. Tier1 is 35–40, Tier2 41–46 and Tier3 47–52.
        /// </summary>
        ResearchTrainTier1CostMelee,
        ResearchTrainTier1CostRange,
        ResearchTrainTier1CostCavalry,
        ResearchTrainTier1CostKiller,
        ResearchTrainTier1CostSiege,
        ResearchTrainTier1CostSpy,
        ResearchTrainTier2CostMelee,
        ResearchTrainTier2CostRange,
        ResearchTrainTier2CostCavalry,
        ResearchTrainTier2CostKiller,
        ResearchTrainTier2CostSiege,
        ResearchTrainTier2CostSpy,
        ResearchTrainTier3CostMelee,
        ResearchTrainTier3CostRange,
        ResearchTrainTier3CostCavalry,
        ResearchTrainTier3CostKiller,
        ResearchTrainTier3CostSiege,
        ResearchTrainTier3CostSpy,
        ResearchMarchSpeed2, // Speed March Research level 3
        ResearchResources, // Resources Research level 3
        ResearchMarchQuantity, // Resources Unit touches in March
        ResearchTrainQuantity, // ResearchTrain v2 level 3 (Increase train units quantity)
        ResearchTrain2,    // ResearchTrain v2
        BoostProductionResources, // Boost Production Modifier resources
        VipBoostTaskSimpleCount, // Boost Task Simple Increase Count
        VipBoostTaskSimpleAutoComplete, // Boost VIP Auto complete task simple
        VipBoostTaskAllianceCount, // Boost Task Alliance Increase Count
        VipBoostTaskAllianceAutoComplete, // Boost VIP Auto complete task alliance
        VipBoostTaskVipCount, // Boost VIP Task Increase Count
        VipBoostCraftSpeedup, // Boost VIP Crafting Speed
        VipBoostFreeComplete, // Boost VIP Free complete building, train etc.
        VipBoostHealthIncrease, // Boost VIP Increase Melee/range health 
        /// <summary>
        /// VIP production order is Food, Stone, Wood, Metal, Silver (67–71), which again differs
        /// from BoostType's VIP order.
        /// </summary>
        VipBoostProductionFood, // Boost VIP Boost Production
        VipBoostProductionStone, // Boost VIP Boost Production
        VipBoostProductionWood, // Boost VIP Boost Production
        VipBoostProductionMetal, // Boost VIP Boost Production
        VipBoostProductionSilver, // Boost VIP Boost Production
        VipBoostDefenceIncrease, // Boost VIP Increase Defense
        VipBoostMarchSpeed, // Boost VIP Increase March Speed
        VipBoostMarchUnitsQuantity, // Boost VIP Increase March Unit Quantity
        VipBoostAttackIncrease, // Boost VIP Increase Attack
        VipBoostIcon, // Boost number of icons VIP
        BoostExploreIncrese, // Boost Increase contries
        BoostMarchSpeed, // Boost General Apettite
        BoostTrainSpeed, // Boost Berserker Rage
        BoostConstructSpeed, // Boost Master Builder
        BoostConstructQuantityIncrease, // Boost quantity construction
        BoostExploreQuantityIncrease, // Boost quantity explore
        ResearchScouting, // Resource Scouting
        CompetitionMarchSpeed, // Contest
        CompetitionMarchLoad, // Contest
        CompetitionTrain, // Contest
        CompetitionTrainGoldPrice, // Contest
        CompetitionConstructSpeed, // Contest
        CompetitionExploreIncrese, // Contest
        CompetitionHeroXp, // Contest

        /// <summary>
        /// Tier4 costs take 91–96, after the competition entries. Moving them next to Tier3 would
        /// renumber 53 through 90.
        /// </summary>
        ResearchTrainTier4CostMelee,
        ResearchTrainTier4CostRange,
        ResearchTrainTier4CostCavalry,
        ResearchTrainTier4CostKiller,
        ResearchTrainTier4CostSiege,
        ResearchTrainTier4CostSpy,

        /// <summary>
        /// Dignity entries run from 97 to 111.
        /// </summary>
        DignityBoostAttackIncrease,					// Increase attack.
        DignityBoostDefenceIncrease,				// Increase defence.
        DignityBoostMarchSpeed,						// Increase march speed. 
        DignityBoostProductionResources,			// Booost production of all resources.

        DignityBoostProductionSilver,				// Booost production silver
        DignityBoostExploreIncrese,					// Boost explore increse
        DignityBoostConstructSpeed,					// Boost construction speed

        DignityBoostProductionSilverDecrease,		// Decreases production silver
        DignityBoostTrainSpeedDecrease,				// Decreases training speed
        DignityBoostProductionFoodDecrease,			// Decreases production food
        DignityBoostMarchSpeedDecrease,				// Decreases march speed
        DignityBoostAttackDecrease,					// Decreases attack 
        DignityBoostDefenceDecrease,				// Decreases defence 
        DignityBoostConstructSpeedDecrease,			// Decreases construction speed 
        /// <summary>
        /// The last value is 111, so a member appended here gets 112.
        /// </summary>
        DignityBoostProductionResourcesDecrease,	// Decreases production resources 
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        ArmySpeed = 112,
        MailsDamageCavalry = 113,
        MailsDamageDestroyer = 114,
        MailsDamageMelee = 115,
        MailsDamageRange = 116,
        MailsDamageSiege = 117,
        MailsDamageSpy = 118,
        MailsDefenseAll = 119,
        MailsDefenseCavalry = 120,
        MailsDefenseDestroyer = 121,
        MailsDefenseMelee = 122,
        MailsDefenseRange = 123,
        MailsDefenseSiege = 124,
        MailsDefenseSpy = 125,
        MailsUnitsHealthModifier = 126,
        MarchCapacity = 127,
        MarchSpeed = 128,
        TrainingCost = 129,
        TrainingTimeModifier = 130,
    }
}
