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
}
}
