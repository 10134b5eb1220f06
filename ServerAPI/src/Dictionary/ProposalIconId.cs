namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Иконки предложений.
/// </summary>
public enum ProposalIconId
{
/// <summary>
/// Six icons are numbered 1 to 6. Zero means no icon is chosen.
/// </summary>
Undefined = 0,
Icon1 = 1,
Icon2 = 2,
Icon3 = 3,
Icon4 = 4,
Icon5 = 5,
Icon6 = 6,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
None = Undefined,
}
}
