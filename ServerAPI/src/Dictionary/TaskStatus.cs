namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Статус задачи.
/// </summary>
public enum TaskStatus
{
/// <summary>
/// Zero is unset. States run from 1 to 4, Inactive through Closed.
/// </summary>
Undefined = 0,
/// Неактивна.
Inactive = 1,
/// Активна. Можно выполнять.
Active = 2,
/// Выполнена. Нужно получить награду.
Completed = 3,
/// Закрыта. Закончилось время действия.
Closed = 4,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Available = Inactive,
Enqueued = Active,
Complete = Completed,
InActive = Inactive,
InProgress = Active,
Performed = Completed,
Started = Active,
}
}
