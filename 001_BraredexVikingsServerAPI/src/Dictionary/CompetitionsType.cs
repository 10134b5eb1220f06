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
}
}
