namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы локаций.
/// </summary>
public enum LocationType
{
/// Не определен.
Undefined = 0,
/// Пустая локация.
Empty = 1,
/// Земля.
Land = 2,
/// Столица.
City = 3,
/// Ресурс.
Wood = 4,
/// Ресурс.
Stone = 5,
/// Ресурс.
Metal = 6,
/// Ресурс.
Food = 7,
/// Ресурс.
Silver = 8,
/// Ресурс.
Gold = 9,
/// Чудо света.
Wonder = 10,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
AllianceCapital = 11,
Coast = 12,
EliteFoodResources = 13,
EliteHardwoodResources = 14,
Haulery = 15,
Kingdom = 16,
LOCATION_TYPE_TELEPORT = 17,
LandMine = 18,
Metallurgy = 19,
Monument = 20,
Refractory = 21,
Shelter = 22,
StandellBandit = 23,
StandellGiant = 24,
StandellStand = 25,
StandellWarlock = 26,
UndiscoveredLocation = 27,
Wild = 28,
CITY = City,
Castle = City,
EMPTY = Empty,
EmptyTile = Empty,
Farm = Food,
FoodResources = Food,
Foundry = Silver,
GoldDeposit = Gold,
Granary = Food,
HardwoodResources = Wood,
Iron = Metal,
IronMine = Metal,
IronResources = Metal,
LOCATION_TYPE_CITY = City,
LOCATION_TYPE_EMPTY_FOOD = Food,
LOCATION_TYPE_EMPTY_GOLD = Gold,
LOCATION_TYPE_EMPTY_METAL = Metal,
LOCATION_TYPE_EMPTY_SILVER = Silver,
LOCATION_TYPE_EMPTY_STONE = Stone,
LOCATION_TYPE_EMPTY_WOOD = Wood,
Landscape = Land,
Metall = Metal,
None = Undefined,
Settlement = City,
StoneQuarry = Stone,
StoneResources = Stone,
Unassigned = Undefined,
WONDER = Wonder,
Wasteland = Empty,
WoodCamp = Wood,
WorldWonder = Wonder,
}
}
