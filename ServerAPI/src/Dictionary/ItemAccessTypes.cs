namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы ограничений использования предмета.
/// </summary>
public enum ItemAccessTypes
{
/// Не определен.
Undefined = 0,
/// Только через сообщение
NotSell = 1,
/// Магазин
Shop = 2,
/// Магазин альянса
Alliance = 3,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
AllUsers = 4,
Money = 5,
None = 6,
Old = 7,
RecvInGame = 8,
VipOnly = 9,
Paid = 10,
PayForMoney = Shop,
}
}
