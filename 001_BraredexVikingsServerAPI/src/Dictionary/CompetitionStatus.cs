namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Статус ивента.
/// </summary>
public enum CompetitionStatus
{
/// <summary>
/// Zero is unset. Real states run from 1 to 5, NotStarted through Deleted.
/// </summary>
Undefined = 0,
/// Ивент еще не начался
NotStarted = 1,
/// Предпросмотр ивента
Preview = 2,
/// Ивент активен
Started = 3,
/// Ивент заканчивается, идет выдача призов
Closing = 4,
/// Ивент закончился, призы выданы
Deleted = 5,
}
}
