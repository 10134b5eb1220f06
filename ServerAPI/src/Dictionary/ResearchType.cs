namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы развития.
/// </summary>
public enum ResearchType
{
/// <summary>
/// Values form blocks. Attack boosts per tier are Tier2 at 21 to 25, Tier3 at 29 to 33 and Tier4 at
/// 63 to 67, each in the order Melee, Range, Killer, Siege, Cavalry. Cost discounts per tier are
/// Tier1 at 40 to 45, Tier2 at 46 to 51, Tier3 at 52 to 57 and Tier4 at 69 to 74, each in the order
/// Melee, Range, Cavalry, Killer, Siege, Spy. Spy attack stands apart: Tier1Espionage is 34, Tier2
/// 37, Tier3 39 and Tier4 68. The blocks are unevenly spaced and differ in order, so a value can't
/// be computed from a tier; look members up by name. MarchSpeed, 7, and MarchSpeed2, 58, are
/// distinct members.
/// </summary>
Undefined = 0,
/// Скорость строительства
Construction = 1,
/// % добычи металла
Metal = 2,
/// % добычи камня
Stone = 3,
/// % добычи дерева
Wood = 4,
/// % добычи еды
Food = 5,
/// Добыча генералами
MarchMiningResources = 6,
/// Скорость передвижения
MarchSpeed = 7,
/// Вместимость обозов
MarchLoad = 8,
/// Разведка
Scouting = 9,
/// Скорость обучения
Train = 10,
/// % апа на атаку в ближний бой
DamageMelee = 11,
/// % апа на броню в ближний бой
DefenceMelee = 12,
/// % апа на атаку в дальний бой
DamageRange = 13,
/// % апа на броню в дальний бой
DefenceRange = 14,
/// % апа на атаку в бой с убийцами
DamageKiller = 15,
/// % апа на броню в бой с убийцами
DefenceKiller = 16,
/// % апа на атаку в бой с осадными юнитами
DamageSiege = 17,
/// % апа на броню в бой с осадными юнитами
DefenceSiege = 18,
/// % апа на атаку в бой с конницей
DamageCavalry = 19,
/// % апа на броню в бой с конницей
DefenceCavalry = 20,
/// % Все юниты: Атака
Tier2Melee = 21,
/// Все юниты: Атака
Tier2Range = 22,
/// Все юниты: Атака
Tier2Killer = 23,
/// Все юниты: Атака
Tier2Siege = 24,
/// Все юниты: Атака
Tier2Cavalry = 25,
/// Все юниты: ХП
HealthUnits = 26,
/// Все юниты: Броня
DefenceUnits = 27,
/// Данные нигде не применяются
MarchMiningGold = 28,
/// Все юниты 3 уровня: Атака
Tier3Melee = 29,
/// Все юниты 3 уровня: Атака
Tier3Range = 30,
/// Все юниты 3 уровня: Атака
Tier3Killer = 31,
/// Все юниты 3 уровня: Атака
Tier3Siege = 32,
/// Все юниты 3 уровня: Атака
Tier3Cavalry = 33,
/// Атака Шпионов 1 уровня
Tier1Espionage = 34,
/// Все шпионы:  Атака
DamageSpy = 35,
/// Все шпионы:  Броня
DefenceSpy = 36,
/// Атака Шпионов 2 уровня
Tier2Espionage = 37,
/// Поменялась на "Все шпионы: Атака", Этот результат не используется
Diversion = 38,
/// Атака шпионов 3 уровня
Tier3Espionage = 39,
/// % скидка стоимости юнита: ближнего боя
TrainTier1CostMelee = 40,
/// % скидка стоимости юнита: дальнего боя
TrainTier1CostRange = 41,
/// % скидка стоимости юнита: кавалерии
TrainTier1CostCavalry = 42,
/// % скидка стоимости юнита: убийцы
TrainTier1CostKiller = 43,
/// % скидка стоимости юнита: осадной техники
TrainTier1CostSiege = 44,
/// % скидка стоимости юнита: шпионы
TrainTier1CostSpy = 45,
/// скидка стоимости юнита: ближнего боя
TrainTier2CostMelee = 46,
/// скидка стоимости юнита: дальнего боя
TrainTier2CostRange = 47,
/// скидка стоимости юнита: кавалерии
TrainTier2CostCavalry = 48,
/// скидка стоимости юнита: убийцы
TrainTier2CostKiller = 49,
/// скидка стоимости юнита: осадной техники
TrainTier2CostSiege = 50,
/// скидка стоимости юнита: шпионы
TrainTier2CostSpy = 51,
/// скидка стоимости юнита: ближнего боя
TrainTier3CostMelee = 52,
/// скидка стоимости юнита: дальнего боя
TrainTier3CostRange = 53,
/// скидка стоимости юнита: кавалерии
TrainTier3CostCavalry = 54,
/// скидка стоимости юнита: убийцы
TrainTier3CostKiller = 55,
/// скидка стоимости юнита: осадной техники
TrainTier3CostSiege = 56,
/// скидка стоимости юнита: шпионы
TrainTier3CostSpy = 57,
/// скорость атак
MarchSpeed2 = 58,
/// уменьшается использование ресс/осад на отправку атаки
Resources = 59,
/// уменьшается использование ресс/осад на отправку атаки
MarchQuantity = 60,
/// снижается простой при тренировке юнитов
TrainQuantity = 61,
/// увеличивается кол-во ядер при тренировке юнитов
Train2 = 62,
/// 4 уровень юнитов. Все юниты: Атака.
Tier4Melee = 63,
/// 4 уровень юнитов. Все юниты: Атака.
Tier4Range = 64,
/// 4 уровень юнитов. Все юниты: Атака.
Tier4Killer = 65,
/// 4 уровень юнитов. Все юниты: Атака.
Tier4Siege = 66,
/// 4 уровень юнитов. Все юниты: Атака.
Tier4Cavalry = 67,
/// Атака Шпионов 4 уровня
Tier4Espionage = 68,
/// % скидка стоимости юнита: ближнего боя
TrainTier4CostMelee = 69,
/// % скидка стоимости юнита: дальнего боя
TrainTier4CostRange = 70,
/// % скидка стоимости юнита: кавалерии
TrainTier4CostCavalry = 71,
/// % скидка стоимости юнита: убийцы
TrainTier4CostKiller = 72,
/// % скидка стоимости юнита: осадной техники
TrainTier4CostSiege = 73,
/// % скидка стоимости юнита: шпионы
TrainTier4CostSpy = 74,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Academy = 75,
ArcherT1TrainingTime = 76,
ArcherT2TrainingTime = 77,
ArcherT3TrainingTime = 78,
ArcherT4TrainingTime = 79,
BreedingHorses = 80,
CavalryT1TrainingTime = 81,
CavalryT2TrainingTime = 82,
CavalryT3TrainingTime = 83,
CavalryT4TrainingTime = 84,
FastWork = 85,
ForumUpgradeCost = 86,
HorseBreeding = 87,
InfantryT1TrainingTime = 88,
InfantryT2TrainingTime = 89,
InfantryT3TrainingTime = 90,
InfantryT4TrainingTime = 91,
ScoutsSpeedUp = 92,
SiegeWeaponT1TrainingTime = 93,
SiegeWeaponT2TrainingTime = 94,
SiegeWeaponT3TrainingTime = 95,
SiegeWeaponT4TrainingTime = 96,
SpySpeed = 97,
SpyT1TrainingTime = 98,
SpyT2TrainingTime = 99,
SpyT3TrainingTime = 100,
SpyT4TrainingTime = 101,
WarriorT1TrainingTime = 102,
WarriorT2TrainingTime = 103,
WarriorT3TrainingTime = 104,
WarriorT4TrainingTime = 105,
Armor = DefenceMelee,
AxeOfRenown = DamageCavalry,
Chapan = DefenceCavalry,
Deceptions = DefenceUnits,
DecreaseExpeditionCost = DamageSpy,
DefencePlusWall = DefenceSpy,
EquipmentImprovement = DamageSiege,
ExtraMarches = MarchQuantity,
HeavyArmor = DefenceKiller,
LigthArmor = DefenceRange,
MarchCapacity = MarchLoad,
MarchSpeedAdvanced = MarchSpeed2,
None = Undefined,
Nothing = Undefined,
SharpeningTools = DamageMelee,
StrongerHorse = MarchLoad,
TheGreatAssault = DamageKiller,
Transportation = MarchLoad,
WallReinforcement = DefenceSiege,
WeaponsOfPretence = HealthUnits,
WoodProcessing = DamageRange,
}
}
