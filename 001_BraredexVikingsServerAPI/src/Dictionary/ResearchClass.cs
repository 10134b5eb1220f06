namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Класс развития.
/// </summary>
public enum ResearchClass
{
/// <summary>
/// Zero is unset. The four classes are numbered 1 to 4.
/// </summary>
Undefined = 0,
/// Экономика
Economy = 1,
/// Войска
Forces = 2,
/// Учеба
Study = 3,
/// Разведка
Spy = 4,
}
}
