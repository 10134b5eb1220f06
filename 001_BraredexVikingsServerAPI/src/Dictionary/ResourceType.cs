namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы ресурсов.
/// </summary>
public enum ResourceType
{
/// Не определен.
Undefined = 0,
/// Древесина
Wood = 1,
/// Камень
Stone = 2,
/// Металл
Metal = 3,
/// Еда
Food = 4,
/// Серебро
Silver = 5,
}
}
