namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Типы ресурсов.
/// </summary>
public enum ResourceType
{
/// Не определен.
Undefined = 0,
/// Древесина
Wood = 1,
/// Камень
Stone = 2,
/// Металл
Metal = 3,
/// Еда
Food = 4,
/// Серебро
Silver = 5,
// Names the client uses, added after the existing values: an alias shares the value of
// the member it names, a new name takes a value after the highest existing one.
Gold = 6,
Tar = 7,
Coin = Silver,
FOOD = Food,
Forest = Wood,
Iron = Metal,
METAL = Metal,
NONE = Undefined,
None = Undefined,
ORE = Metal,
SILVER = Silver,
STONE = Stone,
Steel = Metal,
Timber = Wood,
WOOD = Wood,
}
}
