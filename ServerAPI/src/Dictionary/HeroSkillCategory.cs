namespace Braredex.Vikings.Server.API.Dictionary
{
/// <summary>
/// Категории навыков героя.
/// </summary>
public enum HeroSkillCategory
{
/// Экономика
Economy = 0,
/// Усиления
Boost = 1,
/// Милитари
Military = 2,
}
}
