/// <summary>
/// Side a building's level badge points to; the lower-case names are part of the badge sprite names
/// ("level_left_3").
/// </summary>
public enum LevelDirection
{
    left,
    middle,
    right
}
