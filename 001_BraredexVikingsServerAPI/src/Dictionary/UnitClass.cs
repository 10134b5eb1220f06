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
}
}
