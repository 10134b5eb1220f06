/// <summary>
/// Row types of the clan store menu shown by AllianceMarketMenuBlockControl; the values are the
/// ids that AllianceMarketMainMenuPanelContent passes and routes on, above those of
/// AllianceMenuListType.
/// </summary>
public static class EnemyAllianceMenuListType
{
    public const int Store = 16;

    public const int ItemCatalogue = 17;

    public const int PurchaseHistory = 18;
}
