namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип квеста.
/// </summary>
public enum QuestType
{
/// Не определен
Undefined = 0,
/// Обучить определенного юнита.
Train = 1,
/// Построить здание.
BuildingBuild = 2,
/// Улучшить здание.
BuildingUpgrade = 3,
/// Улучшить здания.
BuildingMultiUpgrade = 4,
/// Выполнить задачи.
TaskComplete = 5,
/// Достижение определенного уровня героем.
HeroLevel = 6,
/// Вступить в альянс.
AllianceJoin = 7,
/// Сменить имя столицы.
CityRename = 8,
/// Сменить имя генерала.
HeroRename = 9,
/// Использовать рулетку
RouletteUse = 10,
/// Победить в бою
BattleWinCity = 11,
/// Успешная разведка
BattleSpyCity = 12,
/// Убито юнистов
BattleUnitsKill = 13,
/// Исследовать технологию
ResearchLevel = 14,
/// Иметь еду/дерево/камень/метал на уровне не ниже X в единицу времени
ResourceProduction = 15,
/// Выковать определенной брони
CraftArmor = 16,
/// Выковать определенный материал
CraftMaterial = 17,
/// Атаковать локацию определенного уровня
AttackLocation = 18,
/// Выполнить предыдущий квест
CompleteQuest = 19,
/// Собрать ресурсы заданное количество
CollectResources = 20,
/// Собрать ресурсы из захваченной локации заданное количество
CollectResourcesFromUser = 21,
/// Атаковать локацию любого уровня
AttackAnyLocation = 22,
/// Специальне квесты, для промо-акций продаж пакетов
ClientQuest = 23,
}
}
