namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы предметов.
/// </summary>
public enum ItemType
{
/// Неопределен.
Undefined = 0,
/// Перемещение здания
MoveBuilding = 1,
/// Количества опыта героя.
HeroXp = 2,
/// Бонус для получения увеличенного количества опыта героя.
HeroXpBonus = 3,
/// Сброс распределенных очков навыков героя.
HeroPointsClear = 4,
/// Обновление обычной задачи.
RefreshRegularTask = 5,
/// Обновление задачи альянса.
RefreshAllianceTask = 6,
/// Обновление внеочередной задачи.
RefreshVipTask = 7,
/// Перемещение случайное
CityMoveRandom = 8,
/// Смена местоположения у столицы.
CityMove = 9,
/// Смена ника пользователя
UserRename = 10,
/// Переименование героя.
HeroRename = 11,
/// Переименование столицы.
CityRename = 12,
/// Смена скина героя
HeroSkin = 13,
/// Переименование альянса.
AllianceRename = 14,
/// Предмет для уменьшения цены.
UsageReduceResource = 15,
/// Еда.
ProductionFood = 16,
/// Дерево.
ProductionWood = 17,
/// Металл.
ProductionMetal = 18,
/// Камень.
ProductionStone = 19,
/// Серебро.
ProductionSilver = 20,
/// Увеличение багажного отсека.
CityInventoryIncrease = 21,
/// Уничтожение здания.
BuildingDestroy = 22,
/// Количество кораблей в быстром сборе.
BookmarkIncreaseQuatity = 23,
/// Еда.
ResourceFood = 24,
/// Дерево.
ResourceWood = 25,
/// Металл.
ResourceMetal = 26,
/// Камень.
ResourceStone = 27,
/// Серебро.
ResourceSilver = 28,
/// Фишка
Fishka = 29,
/// Ускорение
SpeedUp = 30,
/// Скорость Марша
SpeedUpMarch = 31,
/// Пакт
NonAggression = 32,
/// Увеличение атаки
AttackIncrease = 33,
/// Увеличение защиты
DefenceIncrease = 34,
/// Количество юнитов в быстром сборе
MarchUnitsQuantity = 35,
/// Возврат
MarchReturn = 36,
/// Вип
Vip = 37,
/// Сундук с предметами
ItemsContainer = 38,
/// Смена герба альянса.
AllianceUpdateGerb = 39,
/// Обимы ресурсов: еда, дерево, камень, металл.
ProductionResources = 40,
/// Активация вип-ранга
VipActivate = 41,
/// Телепорт новичка
NewbieTeleport = 42,
/// Прически
UserAvatar = 43,
/// Материалы для крафта
Material = 44,
/// Случайный материал
RandomMaterial = 45,
/// Увеличение скорости Разведки
ExploreIncrese = 46,
/// Увеличение скорости Марша!
MarchSpeed = 47,
/// Увеличение скорости Обучения!
TrainSpeed = 48,
/// Увеличение скорости Строительства!
ConstructSpeed = 49,
/// бустер на доп очередь для строительства зданий.
ConstructQuantityIncrease = 50,
/// бустер на доп очередь для исследовантий.
ExploreQuantityIncrease = 51,
/// Ремонт здания
MilitaryBlockBuild = 52,
/// бустер на увеличение Штурма (+10 против +7 за обычный)
AssaultExtend = 53,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
CraftMaterialDust = 54,
GameResourceGold = 55,
MailsDamageCavalryModifier = 56,
MailsDamageDestroyerModifier = 57,
MailsDamageMeleeModifier = 58,
MailsDamageRangeModifier = 59,
MailsDamageSiegeModifier = 60,
MailsDamageSpyModifier = 61,
MailsDefenseCavalryModifier = 62,
MailsDefenseDestroyerModifier = 63,
MailsDefenseMeleeModifier = 64,
MailsDefenseModifier = 65,
MailsDefenseRangeModifier = 66,
MailsDefenseSiegeModifier = 67,
MailsDefenseSpyModifier = 68,
MailsUnitsHealthModifier = 69,
MarchBuilder = 70,
ResourceImmunity = 71,
VipHours = 72,
VipMinutes = 73,
All = Undefined,
AvatarIconChange = UserAvatar,
CastleRelocation = CityMove,
ChangeClanEmblem = AllianceUpdateGerb,
ChangeClanName = AllianceRename,
ChangeHeroAppearance = HeroSkin,
ChangeHeroIconAndAppearance = HeroSkin,
ChangeHeroName = HeroRename,
ChangePlayerAvatar = UserAvatar,
ChangePlayerName = UserRename,
ChangeTownName = CityRename,
CityMoving = CityMove,
CityMovingNoobie = NewbieTeleport,
DemolitionSpeedModifier = MarchSpeed,
FireTorch = BuildingDestroy,
Food = ResourceFood,
FreeResearcher = ExploreQuantityIncrease,
FreeWorker = ConstructQuantityIncrease,
GERB = AllianceUpdateGerb,
GameResourceFood = ResourceFood,
GameResourceIron = ResourceMetal,
GameResourceSilver = ResourceSilver,
GameResourceWood = ResourceWood,
GoldChangeAvatar = UserAvatar,
HeroAppearance = HeroRename,
HeroSkillsReset = HeroPointsClear,
IncreaseInventorySizeBy5 = CityInventoryIncrease,
Iron = ResourceMetal,
MarchSize = MarchUnitsQuantity,
NamePlayerChange = UserRename,
None = Undefined,
RenameCity = CityRename,
RenamePlayer = UserRename,
ResearchFasterAndMoreProgress = ExploreQuantityIncrease,
ResearchSpeedModifier = ExploreIncrese,
Silver = ResourceSilver,
SkipBuilding = SpeedUp,
SkipMarch = SpeedUpMarch,
SmallDestroyBuilding = BuildingDestroy,
Stone = ResourceStone,
TAG = AllianceRename,
TrainingTimeModifier = TrainSpeed,
Unknown = Undefined,
UnlockAssaultSlot = AssaultExtend,
VipAccount = VipActivate,
VipPoint = Vip,
VipStatus = VipActivate,
Wood = ResourceWood,
}
}
