namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Состояния титула.
/// </summary>
public enum DignityState
{
/// <summary>
/// Zero is unset. The three real states are numbered 1 to 3.
/// </summary>
Undefined = 0,
/// <summary>
/// Доступный
/// </summary>
Free = 1,
/// <summary>
/// Закрытый
/// </summary>
NotFree = 2,
/// <summary>
/// Не действителен для данного клана
/// </summary>
NotApplicable = 3,
}
}
