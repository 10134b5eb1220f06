namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы цен в красной книге
/// </summary>
public enum PriceType
{
/// <summary>
/// Zero is unset. The real price kinds are numbered 1 to 4.
/// </summary>
Undefined = 0,
/// Предмет
Item = 1,
/// Монеты
Money = 2,
/// Ресурсы
Resource = 3,
/// Крафт
Material = 4,
}
}
