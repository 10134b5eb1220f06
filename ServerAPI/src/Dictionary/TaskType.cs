namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Тип задачи.
/// </summary>
public enum TaskType
{
/// <summary>
/// Zero is unset. Rarity rises with the number, from Simple at 1 to Legendary at 6.
/// </summary>
Undefined = 0,
/// Простая. Выполняется всегда. Награждает чуть.
Simple = 1,
/// Обычная
Usual = 2,
/// Необычная. 
Unusual = 3,
/// Редкая.
Rare = 4,
/// Эпическая.
Epic = 5,
/// Легендарная. За такую таску дают TaskItem. Выполняется случайно в часы. Появляется случайно при условии
Legendary = 6,
}
}
