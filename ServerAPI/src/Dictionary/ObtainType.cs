namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Способы получения.
/// </summary>
public enum ObtainType
{
/// <summary>
/// Zero is unset. Only two ways are defined: resources and money.
/// </summary>
Undefined = 0,
/// Ресурсы.
Resources = 1,
/// Деньги.
Money = 2,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
BuyOut = Money,
Default = Resources,
Donate = Money,
Free = Resources,
GiveOut = Resources,
Real = Money,
Virtual = Resources,
}
}
