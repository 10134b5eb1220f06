namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы навыков героя.
/// </summary>
public enum HeroSkillsType
{
/// <summary>
/// Numbers differ from same-named members elsewhere. DamageMelee is 7 here, 11 in ResearchType and
/// 8 in CharacterType, so convert by name.
/// </summary>
Undefined = 0,
/// Еда
ProductionFood = 1,
/// Древесина
ProductionWood = 2,
/// Метал
ProductionMetal = 3,
/// Камень
ProductionStone = 4,
/// Скорость строительства
Construction = 5,
/// Скорость разведки
Explore = 6,
/// % апа на атаку в ближний бой
DamageMelee = 7,
/// % апа на атаку в дальний бой
DamageRange = 8,
/// % апа на атаку в бой с убийцами
DamageKiller = 9,
/// % апа на атаку в бой с осадными юнитами
DamageSiege = 10,
/// % апа на атаку в бой с конницей
DamageCavalry = 11,
/// % апа на атаку в разведке
DamageSpy = 12,
/// Все юниты: Урон
DamageAllUnits = 13,
/// Все юниты: Броня
DefenceAllUnits = 14,
/// Все юниты: Хп
HealthAllUnits = 15,
/// Скорость марша
MarchSpeed = 16,
/// Вместимость обозов
MarchLoad = 17,
/// Добыча ресурсов генералами
MarchMiningResources = 18,
/// Скорость обучения
Train = 19,
/// Скорость кузни
Craft = 20,
/// Производство серебра
ProductionSilver = 21,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
AttackIncrease = DamageAllUnits,
BuildingSpeedUp = Construction,
CampaignOnArmyAttack = DamageAllUnits,
CampaignOnArmyCapacity = MarchLoad,
CampaignOnArmyDefence = DefenceAllUnits,
CampaignOnArmyHealth = HealthAllUnits,
CampaignOnArmySpeed = MarchSpeed,
CampaignOnArmyTraining = Train,
CampaignOnDamageCavalry = DamageCavalry,
CampaignOnDamageDestroyer = DamageKiller,
CampaignOnDamageMelee = DamageMelee,
CampaignOnDamageRange = DamageRange,
CampaignOnDamageSiege = DamageSiege,
CampaignOnDamageSpy = DamageSpy,
CraftingArmor = Craft,
CustomAxeBonus = DamageCavalry,
CustomBowBonus = DamageRange,
CustomHarlepennyBonus = DamageSiege,
CustomSneakBonus = DamageSpy,
CustomSpearBonus = DamageKiller,
CustomSwordBonus = DamageMelee,
DefenceIncrease = DefenceAllUnits,
ForagingMadeEasier = MarchLoad,
HeroMobility = MarchSpeed,
Knowlegedable = Explore,
Transportation = MarchLoad,
TroopsLifeIncrease = HealthAllUnits,
}
}
