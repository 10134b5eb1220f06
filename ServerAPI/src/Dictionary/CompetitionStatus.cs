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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Completed = 6,
Finished = 7,
Hidden = 8,
Inactive = 9,
Active = Started,
Forming = Preview,
Pending = NotStarted,
}
}
