/*
 * Lists the kinds of limit on scoring points in a competition, grouped by action: training units,
 * gaining power, gaining resources, killing units, completing tasks and opening the daily chest.
 */
namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип лимитов на набор очков
/// </summary>
public enum CompetitionRuleType
{
Undefined = 0,
TrainTier1 = 1,
TrainTier2 = 2,
TrainTier3 = 3,
TrainTier4 = 4,
GainPowerBuilding = 5,
GainPowerResearch = 6,
GainFoodFromLocations = 7,
GainWoodFromLocations = 8,
GainMetalFromLocations = 9,
GainStoneFromLocations = 10,
GainSilverFromLocations = 11,
GainFoodFromUsers = 12,
GainWoodFromUsers = 13,
GainMetalFromUsers = 14,
GainStoneFromUsers = 15,
GainSilverFromUsers = 16,
/// <summary>
/// Kill values 17 to 20 follow the same tier 1 to 4 order as the train values 1 to 4.
/// </summary>
KillTier1 = 17,
KillTier2 = 18,
KillTier3 = 19,
KillTier4 = 20,
CompleteTask1 = 21,
CompleteTask2 = 22,
CompleteTask3 = 23,
CompleteTask4 = 24,
CompleteTask5 = 25,
CompleteTask6 = 26,
OpenDailyBonusChest = 27,
}
}
