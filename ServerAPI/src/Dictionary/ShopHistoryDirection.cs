namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Направления в истории покупок.
/// </summary>
public enum ShopHistoryDirection
{
/// <summary>
/// Zero is unset. An entry comes either from the catalog or from the shop.
/// </summary>
Undefined = 0,
FromCatalog = 1,
FromShop = 2,
}
}
