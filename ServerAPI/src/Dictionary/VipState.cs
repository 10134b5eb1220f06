namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Состояния активации VIP-функционала.
/// </summary>
public enum VipState
{
/// <summary>
/// Zero is unset. Only Inactive and Active are real states.
/// </summary>
Undefined = 0,
/// Не активирован.
Inactive = 1,
/// Активирован.
Active = 2,
}
}
