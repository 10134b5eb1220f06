namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Уровень юнита.
/// </summary>
public enum UnitTier
{
/// <summary>
/// Zero is unset. Tiers run from 1 to 4.
/// </summary>
Undefined = 0,
/// Первый уровень
Tier1 = 1,
/// Второй уровень
Tier2 = 2,
/// Третий уровень
Tier3 = 3,
/// Четвертый уровень
Tier4 = 4,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
FirstTier = Tier1,
FourthTier = Tier4,
SecondTier = Tier2,
ThirdTier = Tier3,
}
}
