/// <summary>
/// Category under which the hero bonuses window groups a bonus. The numbers are those of the
/// server's HeroSkillCategory.
/// </summary>
public enum HeroSkillCategoryType
{
    Economic = 0,
    Military = 2
}
