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
}
}
