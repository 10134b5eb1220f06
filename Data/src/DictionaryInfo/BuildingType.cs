namespace DictionaryInfo
{
    /// <summary>
    /// Kind of a building. The shipped dictionary gives each building the id of its type, so
    /// Watchtower is building 6.
    /// </summary>
    public enum BuildingType
    {
        Undefined = -1,
        None = 0,
        Castle = 1,
        Wood = 2,
        Stone = 3,
        Metal = 4,
        Food = 5,
        Watchtower = 6,
        Storage = 7,
        Barracks = 8,
        Academy = 9,
        Market = 10,
        Embassy = 11,
        Hospital = 12,
        Forge = 13,
        Wall = 14,
        Manor = 15,
        CommandCenter = 16,
        MilitaryBlock = 17,
        PalaceWarrior = 18,
    }
}
