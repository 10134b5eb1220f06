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
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Build = Construct,
Building = Construct,
Construction = Construct,
ConstructionUpgrade = Construct,
Research = Explore,
}
}
