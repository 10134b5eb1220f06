/*
 * Shows what the next level of a skill would give: a caption naming the target level, plus the
 * current and next bonus as percentages. It has no button or points display, because the details
 * content shows it only when the hero has no free points. The block fills itself at creation,
 * refreshes on every HeroChanged event, and unsubscribes in Clean.
 */
using EZData;

public class HeroSkillNoPointsBlock : BaseBlock
{
    private int SkillId;
    public HeroSkillNoPointsBlock(string prefabPath = "Hero/HeroSkillNoPointsBlock")
        : base(prefabPath)
    {
    }

    private readonly EZData.Property<string> _privateBlockCaptionTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BlockCaptionTextProperty { get { return _privateBlockCaptionTextProperty; } }
    public string BlockCaptionText { get { return BlockCaptionTextProperty.GetValue(); } set { BlockCaptionTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateCurrentLevelBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CurrentLevelBonusTextProperty { get { return _privateCurrentLevelBonusTextProperty; } }
    public string CurrentLevelBonusText { get { return CurrentLevelBonusTextProperty.GetValue(); } set { CurrentLevelBonusTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateNextLevelBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> NextLevelBonusTextProperty { get { return _privateNextLevelBonusTextProperty; } }
    public string NextLevelBonusText { get { return NextLevelBonusTextProperty.GetValue(); } set { NextLevelBonusTextProperty.SetValue(value); } }


    protected override void CreateControls()
    {
        base.CreateControls();

        UpdateControls();

        Core.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }

    public override void Clean() {
        base.Clean();

        Core.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    protected override void UpdateControls()
    {
        // Read from Data on every update rather than cached at creation.
        SkillId = Data.SkillId;

        int currentLevel = 0;
        Data.HeroData hero = Core.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
        {
            currentLevel = hero.Skills[SkillId];
        }
        
        DictionaryInfo.HeroSkill skillInfo = Core.Game.Dictionary.HeroSkills[SkillId];

        // An unlearned skill reads no level entry and shows "0%" as its current bonus.
        float currentBonus = currentLevel > 0 ? skillInfo.Levels[currentLevel].Value : 0;
        
        // Clamped to MaxLevel. At level 0 the target is 1. With MaxLevel 5 and level 5, the target
        // stays 5, so the caption names level 5 and both percentages are equal.
        int toUp = (currentLevel + 1 < skillInfo.MaxLevel) ? currentLevel + 1 : skillInfo.MaxLevel;
        float upBonus = skillInfo.Levels[toUp].Value;
        
        // The caption is formatted with the clamped target level, not always the current level
        // plus one.
        BlockCaptionText = string.Format(Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel, toUp);
        CurrentLevelBonusText = currentBonus + "%";
        NextLevelBonusText = upBonus + "%";
    }
}
