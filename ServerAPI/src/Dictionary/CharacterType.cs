namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Names overlap HeroSkillsType, but the numbers differ, so convert by name, not by value.
/// </summary>
public enum CharacterType
{
/// <summary>
/// Zero is unset. Real characteristics run from 1 to 12.
/// </summary>
Undefined = 0,
Explore = 1,
Construction = 2,
ProductionSilver = 3,
ProductionFood = 4,
MarchLoad = 5,
DefenceAllUnits = 6,
HealthAllUnits = 7,
DamageMelee = 8,
DamageRange = 9,
DamageCavalry = 10,
DamageKiller = 11,
DamageSiege = 12,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
AxeBonusMagic = DamageCavalry,
BowBonusMagic = DamageRange,
BufferCapacity = MarchLoad,
Capacity = MarchLoad,
Cargo = MarchLoad,
Cavalry = DamageCavalry,
DefenceNatarsAndOasisIncrease = DefenceAllUnits,
Destroyer = DamageKiller,
HarlepennyBonusMagic = DamageSiege,
Health = HealthAllUnits,
HealthNatarsAndOasisIncrease = HealthAllUnits,
IOU = DefenceAllUnits,
Melee = DamageMelee,
Range = DamageRange,
Siege = DamageSiege,
SpearBonusMagic = DamageKiller,
SwordBonusMagic = DamageMelee,
}
}
