namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Класс задачи.
/// </summary>
public enum TaskClass
{
/// <summary>
/// Zero is unset. The three classes are numbered 1 to 3.
/// </summary>
Undefined = 0,
/// Просто задание, существует всегда
Simple = 1,
/// Задание альянса, генерируется только если пользователь вступил в альянс
Alliance = 2,
/// Очередное задание, генерируется только vip-пользователям
Vip = 3,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Regular = Simple,
VIP = Vip,
}
}
