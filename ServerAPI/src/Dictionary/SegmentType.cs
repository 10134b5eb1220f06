namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы сегментов пакетов
/// </summary>
public enum SegmentType
{
/// <summary>
/// These numbers sit one below ProposalType's: Package is 1 here versus 2 there, and Trigger is 3
/// versus 4.
/// </summary>
Undefined = 0,
/// Регулярный сегмент
Package = 1,
/// Специальный сегмент
Special = 2,
/// Триггерный сегмент
Trigger = 3,
}
}
