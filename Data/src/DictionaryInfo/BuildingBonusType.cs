/*
 * Names the kinds of bonus a building level can give.
 */
namespace DictionaryInfo
{
    /// <summary>
    /// Bonus that a building level gives; BuildingLevel maps most of them to a level field.
    /// </summary>
    public enum BuildingBonusType
    {
        Unknown = 0,
        /// <summary>
        /// Only Unknown has an explicit value, so each later member is one more than the one
        /// before: ResearchSpeed is 1, UnitsInMarch 2, and so on.
        /// </summary>
        ResearchSpeed,
        UnitsInMarch,
        MarchesNumber,
        MaxNumberOfReinforcements,
        IncreasedRadarRange,
        ProtectFromResourcesRobbery,
        ResourceCapacityWood,
        ResourceCapacityStone,
        ResourceCapacityMetal,
        ResourceCapacityFood,
        ResourceCapacitySilver,
        DefenceCityBonus,
        CraftSpeed,
        MaxSizeOfResourcesHelp,
        DecreaseOfMarketFee,
        MarchSpeedup,
        NumberOfUnitsInTraining,
        FoodCapacity,
        FoodProductionHour,
        WoodCapacity,
        WoodProductionHour,
        StoneCapacity,
        StoneProductionHour,
        MetalCapacity,
        MetalProductionHour,
        SilverProductionHour,
        SilverCapacity,
        UnitsTrainingSpeedUp,
        HeroXpGainBonus,
        HeroPoints,
        HospitalCapacity,
        AssaultMaxUnits,
        GiveMoreInfoAboutAttack,
        Power,
        Xp,
        /// <summary>
        /// Item is 36 by that count; inserting a member anywhere above it renumbers every member
        /// after the insertion point.
        /// </summary>
        Item,
    }
}
