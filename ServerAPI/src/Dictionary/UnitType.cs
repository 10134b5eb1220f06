namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип юнита.
/// </summary>
public enum UnitType
{
/// <summary>
/// Zero is unset. Types run from 1 to 6, Melee through Scout.
/// </summary>
Undefined = 0,
/// Ближний бой.
Melee = 1,
/// Кавалерия.
Cavalry = 2,
/// Дальний бой.
Range = 3,
/// Убийца.
Killer = 4,
/// Осадные юниты.
Siege = 5,
/// Шпионы.
Scout = 6,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Airship = 7,
Archer = Range,
Infantry = Melee,
SPY = Scout,
Spy = Scout,
}
}
