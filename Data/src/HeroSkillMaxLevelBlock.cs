/*
 * Shows a skill's short description and its current bonus as a percentage. This is the variant
 * shown when the skill is at its maximum level, so it offers no next level. It fills itself once
 * at creation, refreshes on every HeroChanged event, and unsubscribes in Clean.
 */
using EZData;

public class HeroSkillMaxLevelBlock : BaseBlock
{
    private int SkillId;

    public HeroSkillMaxLevelBlock(string prefabPath = "Hero/HeroSkillMaxLevelBlock")
        : base(prefabPath)
    {
    }

    private readonly EZData.Property<string> _privateCurrentLevelBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CurrentLevelBonusTextProperty { get { return _privateCurrentLevelBonusTextProperty; } }
    public string CurrentLevelBonusText { get { return CurrentLevelBonusTextProperty.GetValue(); } set { CurrentLevelBonusTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The first fill happens before subscribing, so the handler only covers later changes.
        UpdateControls();

        Core.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }

    public override void Clean()
    {
        base.Clean();

        Core.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    protected override void UpdateControls()
    {
        // The id is re-read from Data on every update, so the block always follows its current
        // Data.
        SkillId = Data.SkillId;

        int currentLevel = 0;
        Data.HeroData hero = Core.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
        {
            currentLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill skillInfo = Core.Game.Dictionary.HeroSkills[SkillId];

        // Bonus levels are looked up by the level number itself. Level 0 has no entry read and
        // shows "0%".
        float currentBonus = currentLevel > 0 ? skillInfo.Levels[currentLevel].Value : 0;
        
        Description = (string)Language.Hero_Skills.Description_short[SkillId];
        CurrentLevelBonusText = currentBonus + "%";
    }
}
