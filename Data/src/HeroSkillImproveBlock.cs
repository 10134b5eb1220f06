/*
 * Shows the upgrade offer for one skill: a caption naming the target level, the current and next
 * bonus as percentages, the free points, the short description, and a CanLearn flag for the
 * button. The improve button sends an upgrade request to the server. Each displayed value is an
 * EZData property that the prefab binds to. UpdateControls runs at creation and on every
 * HeroChanged event. After each update, an optional "requiredLevel" in Data closes the panel once
 * the hero's level in the skill reaches it.
 */
using EZData;
using UnityEngine;

public class HeroSkillImproveBlock : BaseBlock
{
    private int SkillId;
    public HeroSkillImproveBlock(string prefabPath = "Hero/HeroSkillImproveBlock")
        : base(prefabPath)
    {
    }

    /// <summary>
    /// Each Property object is exposed for binding, and the plain accessor beside it reads or
    /// writes that property's value.
    /// </summary>
    private readonly EZData.Property<string> _privateBlockCaptionTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BlockCaptionTextProperty { get { return _privateBlockCaptionTextProperty; } }
    public string BlockCaptionText { get { return BlockCaptionTextProperty.GetValue(); } set { BlockCaptionTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateCurrentLevelBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CurrentLevelBonusTextProperty { get { return _privateCurrentLevelBonusTextProperty; } }
    public string CurrentLevelBonusText { get { return CurrentLevelBonusTextProperty.GetValue(); } set { CurrentLevelBonusTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateNextLevelBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> NextLevelBonusTextProperty { get { return _privateNextLevelBonusTextProperty; } }
    public string NextLevelBonusText { get { return NextLevelBonusTextProperty.GetValue(); } set { NextLevelBonusTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privatePointsPriceTextProperty = new EZData.Property<string>();
    public EZData.Property<string> PointsPriceTextProperty { get { return _privatePointsPriceTextProperty; } }
    public string PointsPriceText { get { return PointsPriceTextProperty.GetValue(); } set { PointsPriceTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateImproveBtnTextProperty = new EZData.Property<string>();
    public EZData.Property<string> ImproveBtnTextProperty { get { return _privateImproveBtnTextProperty; } }
    public string ImproveBtnText { get { return ImproveBtnTextProperty.GetValue(); } set { ImproveBtnTextProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DescriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description { get { return DescriptionProperty.GetValue(); } set { DescriptionProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateCanLearnProperty = new EZData.Property<bool>();
    public EZData.Property<bool> CanLearnProperty { get { return _privateCanLearnProperty; } }
    public bool CanLearn { get { return CanLearnProperty.GetValue(); } set { CanLearnProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        base.CreateControls();

        // UpdateControls reads this cached id, so it is set before the first update.
        SkillId = Data.SkillId;

        Core.Server.Hero.HeroChanged += HeroChangedHandler;
        UpdateControls();
    }

    public override void Clean() {
        base.Clean();

        Core.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    /// <summary>
    /// Only the request is sent here; the block redraws through HeroChanged, not in this method.
    /// </summary>
    public virtual void ImproveClick()
    {
        SoundManager.Instance.PlaySoundByName("skill_up");

        // Uses Data.SkillId directly rather than the cached field.
        Core.Server.Hero.UpgradeHeroSkill(Data.CityId, Data.SkillId);
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        int currentLevel = 0;
        Data.HeroData hero = Core.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
            currentLevel = hero.Skills[SkillId];

        // Same rule as the details content: an owned skill is learnable, otherwise the level 1
        // requirements decide.
        bool canLearn = currentLevel > 0;
        if (!canLearn)
            canLearn = !DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, hero);

        DictionaryInfo.HeroSkill skillInfo = Core.Game.Dictionary.HeroSkills[SkillId];

        float currentBonus = currentLevel > 0 ? skillInfo.Levels[currentLevel].Value : 0;

        // The target level is clamped to MaxLevel. With MaxLevel 5, level 0 gives 1, level 4 gives
        // 5, and level 5 stays at 5.
        int toUp = (currentLevel + 1 < skillInfo.MaxLevel) ? currentLevel + 1 : skillInfo.MaxLevel;
        float upBonus = skillInfo.Levels[toUp].Value;

        BlockCaptionText = string.Format(Language.PalaceWarrior_AnySkill_Screen.ImprovementOfSkillUpToLevel, toUp);
        // The float uses default formatting, so a bonus of 12.5 shows as "12.5%".
        CurrentLevelBonusText = currentBonus + "%";
        NextLevelBonusText = upBonus + "%";
        ImproveBtnText = Language.Common.Improve;
        PointsPriceText = Core.Game.User.CurrentCity.Hero.FreePoints.ToString();
        Description = (string)Language.Hero_Skills.Description_short[SkillId];
        // All three conditions must hold. For example, level 2 of 5 with requirements met but 0
        // free points leaves CanLearn false.
        CanLearn = canLearn && (currentLevel < skillInfo.MaxLevel) && (Core.Game.User.CurrentCity.Hero.FreePoints > 0);

        // Runs after all texts are set, because it may close the panel.
        CheckHeroSkillRequirement(currentLevel);
    }

    /// <summary>
    /// When Data carries a positive "requiredLevel" and the current level is at or above it, the
    /// panel goes back. For example, with requiredLevel 3, the update after an upgrade from 2 to 3
    /// closes the panel. A value of 0 or less disables this check.
    /// </summary>
    private void CheckHeroSkillRequirement(int currentLevel)
    {
        int requiredSkillLevel = Data.Get<int>("requiredLevel");
        if (requiredSkillLevel > 0)
        {
            if (currentLevel >= requiredSkillLevel)
            {
                PanelManager.Back();
                return;
            }
        }
    }
}
