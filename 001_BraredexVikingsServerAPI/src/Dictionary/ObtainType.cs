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
}
}
