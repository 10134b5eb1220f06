namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Источник юнитов.
/// </summary>
public enum UnitAccessory
{
/// <summary>
/// Zero is unset. User, 1, is the only defined source.
/// </summary>
Undefined = 0,
User = 1,
}
}
