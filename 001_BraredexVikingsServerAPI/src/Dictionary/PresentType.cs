namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы дополнительного подарка.
/// </summary>
public enum PresentType
{
/// <summary>
/// Zero is unset. The nine present kinds are numbered 1 to 9.
/// </summary>
Undefined = 0,
/// Опыт.
Xp = 1,
/// Деньги.
Money = 2,
/// Предмет.
Item = 3,
/// Ресурс.
Resource = 4,
/// Юниты.
Unit = 5,
/// Материалы для крафта.
Material = 6,
/// Очки Vip
VipPoints = 7,
/// Очки лояльности
LoyaltyPoints = 8,
/// Очки доблести для альянса
ValorPoints = 9,
}
}
