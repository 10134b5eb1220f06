namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы помощи.
/// </summary>
public enum HelpType
{
/// <summary>
/// Zero is unset. The real kinds of help are numbered 1 to 3.
/// </summary>
Undefined = 0,
Construct = 1,
Explore = 2,
LazaretRecover = 3,
}
}
