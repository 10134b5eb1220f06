namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип соревнований(ивентов).
/// </summary>
public enum CompetitionsType
{
/// Неопределен
Undefined = 0,
/// Одиночные
Solo = 1,
/// Групповые
Alliance = 2,
/// Специальные
Special = 3,
/// Ивенты со скидками
Sale = 4,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
MaterialSale = 5,
CLAN = Alliance,
Clan = Alliance,
Competition_Alliance = Alliance,
Competition_User = Solo,
NONE = Undefined,
PERSONAL = Solo,
Personal = Solo,
Single = Solo,
User = Solo,
}
}
