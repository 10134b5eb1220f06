/// <summary>
/// Which row of a research's bonus block a ResearchBonusItem shows: the research's own value, or
/// the xp or power that the next level gives.
/// </summary>
public enum ResearchBonusType
{
    Value,
    Xp,
    Power
}
