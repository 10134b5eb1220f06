namespace DictionaryInfo
{
    /// <summary>
    /// Kind of a requirement in a level's obtain condition ("type" of a requirement node).
    /// </summary>
    public enum RequirementType
    {
        Undefined = 0,
        Building = 1,
        Research = 2,
        HeroSkill = 3,
    }
}
