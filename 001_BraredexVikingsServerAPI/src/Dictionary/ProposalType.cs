namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы предложений.
/// </summary>
public enum ProposalType
{
/// Не определен.
Undefined = 0,
/// Регулярное предложение.
Regular = 1,
/// Пакетное предложение.
Package = 2,
/// Специальное предложение.
Special = 3,
/// Триггерное предложение.
Trigger = 4,
}
}
