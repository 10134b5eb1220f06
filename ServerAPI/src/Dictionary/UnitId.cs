namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Id юнитов для обмена по событиям.
/// </summary>
public enum UnitId
{
/// <summary>
/// Ids repeat a six-unit cycle per tier: id = (tier - 1) * 6 + position. For example, Warrior3 is
/// 13 and Spy3 is 18.
/// </summary>
Undefined = 0,
/// Воины
Warrior1 = 1,
/// Наездники
Cavalry1 = 2,
/// Лучники
Archer1 = 3,
/// Убийцы
Assassin1 = 4,
/// Катапульты
Catapult1 = 5,
/// Шпионы
Spy1 = 6,
/// Берсерки
Warrior2 = 7,
/// Всадники на грифонах
Cavalry2 = 8,
/// Егеря
Archer2 = 9,
/// Душегубы
Assassin2 = 10,
/// Требушет
Catapult2 = 11,
/// Ассасины
Spy2 = 12,
/// Викинги
Warrior3 = 13,
/// Валькирии
Cavalry3 = 14,
/// Берсерк
Archer3 = 15,
/// Воители
Assassin3 = 16,
/// Онагр
Catapult3 = 17,
/// Альвы
Spy3 = 18,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Axethrower1 = 19,
NONE = Undefined,
None = Undefined,
}
}
