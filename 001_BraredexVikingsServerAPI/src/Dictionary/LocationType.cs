namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы локаций.
/// </summary>
public enum LocationType
{
/// Не определен.
Undefined = 0,
/// Пустая локация.
Empty = 1,
/// Земля.
Land = 2,
/// Столица.
City = 3,
/// Ресурс.
Wood = 4,
/// Ресурс.
Stone = 5,
/// Ресурс.
Metal = 6,
/// Ресурс.
Food = 7,
/// Ресурс.
Silver = 8,
/// Ресурс.
Gold = 9,
/// Чудо света.
Wonder = 10,
}
}
