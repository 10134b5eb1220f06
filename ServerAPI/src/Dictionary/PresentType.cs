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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Bonus = 10,
ForgeMaterial = 11,
GloryAttack = 12,
GloryProtect = 13,
GoodGold = 14,
Guardian = 15,
HonnourRating = 16,
NobilityPoints = 17,
Rune = 18,
VirtueRating = 19,
BRAVERY = ValorPoints,
BravePoint = ValorPoints,
BravePoints = ValorPoints,
Experience = Xp,
GOLD = Money,
Gold = Money,
ITEM = Item,
LOYALTY = LoyaltyPoints,
LoyaltyPoint = LoyaltyPoints,
MATERIAL = Material,
PlaceOfPowerValor = ValorPoints,
RESOURCE = Resource,
Resources = Resource,
UNIT = Unit,
VIP_POINTS = VipPoints,
ValourPoint = ValorPoints,
ValourPoints = ValorPoints,
Vip = VipPoints,
VipPoint = VipPoints,
XP = Xp,
}
}
