namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Группа предмета.
/// </summary>
public enum ItemGroup
{
/// <summary>
/// Не определен
/// </summary>
Undefined = 0,
/// <summary>
/// Ценности
/// </summary>
Bonus = 1,
/// <summary>
/// Ресурсы
/// </summary>
Resource = 2,
/// <summary>
/// Ускорения
/// </summary>
SpeedUp = 3,
/// <summary>
/// Боевые
/// </summary>
Battle = 4,
/// <summary>
/// Сокровища
/// </summary>
Treasure = 5,
}
}
