/// <summary>
/// Watchtower levels from which a foreign march shows each part of its details; passed to
/// DataHelper.CanShowMarchValue. Lower levels reveal less: the attacker, then the unit list, the
/// unit types, the hero and at last the exact counts.
/// </summary>
public static class MarchInfoBlockTypes
{
    public const int Direction = 3;
    public const int Units = 7;
    public const int UnitsType = 9;
    public const int Hero = 11;
    public const int Observation = 13;
}
