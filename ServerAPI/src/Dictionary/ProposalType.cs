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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Sale = 5,
Test = 6,
PackageOffer = Package,
Simple = Regular,
SpecialOffer = Special,
}
}
