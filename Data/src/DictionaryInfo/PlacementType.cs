namespace DictionaryInfo
{
    /// <summary>
    /// Kind of a building slot in a city: a fixed slot holds one given building, a resource slot a
    /// resource building, a free slot any other building.
    /// </summary>
    public enum PlacementType
    {
        None = 0,
        Fixed = 1,
        Resource = 2,
        Free = 3,
    }
}
