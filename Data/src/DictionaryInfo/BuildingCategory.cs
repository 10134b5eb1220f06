namespace DictionaryInfo
{
    /// <summary>
    /// Group a building belongs to.
    /// </summary>
    public enum BuildingCategory
    {
        None = 0,
        Resource = 1,
        Military = 2,
        Economy = 3,
    }
}
