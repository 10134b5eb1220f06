namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Класс юнита.
/// </summary>
public enum UnitClass
{
/// <summary>
/// Zero is unset. Only the attack and spy classes are defined.
/// </summary>
Undefined = 0,
/// Нападающие юниты.
Attack = 1,
/// Юниты разведчиков.
Spy = 2,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Raid = Spy,
}
}
