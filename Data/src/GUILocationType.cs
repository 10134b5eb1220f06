/// <summary>
/// Which map the interface shows: the city, the world map or the kingdoms map.
/// </summary>
public enum GUILocationType
{
    City,
    World,
    Kingdoms
}
