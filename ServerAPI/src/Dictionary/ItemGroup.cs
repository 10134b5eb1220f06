namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Группа предмета.
/// </summary>
public enum ItemGroup
{
/// <summary>
/// Не определен
/// </summary>
Undefined = 0,
/// <summary>
/// Ценности
/// </summary>
Bonus = 1,
/// <summary>
/// Ресурсы
/// </summary>
Resource = 2,
/// <summary>
/// Ускорения
/// </summary>
SpeedUp = 3,
/// <summary>
/// Боевые
/// </summary>
Battle = 4,
/// <summary>
/// Сокровища
/// </summary>
Treasure = 5,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Buffs = 6,
Food = 7,
Helpers = 8,
InGame = 9,
Invite = 10,
Metals = 11,
Booster = SpeedUp,
Material = Treasure,
MilitaryImperial = Battle,
None = Undefined,
Resources = Resource,
Speedups = SpeedUp,
Unknown = Undefined,
}
}
