/*
 * Shows a hero skill's icon, its level out of the maximum, and a description filled with the
 * current bonus and the extra bonus the next level would add. The skill id is read from Data once,
 * when the controls are built. The block then redraws from the current city's hero on every
 * HeroChanged event until Clean unsubscribes it.
 */
using Data;

public class HeroSkillDescriptionBlock : DescriptionBlock
{
	private int SkillId;

    public HeroSkillDescriptionBlock(string prefab = null)
        : base(!string.IsNullOrEmpty(prefab) ? prefab : "Hero/HeroSkillDescriptionBlock")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 275); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsLock = false;
        // UpdateControls reads this field rather than Data, so it must be cached before the first
        // update.
        SkillId = Data.SkillId;

        UpdateControls();
        Core.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, HeroEventData data)
    {
        UpdateControls();
    }


    public override void Clean()
    {
        base.Clean();
        // Without this, a cleaned block would keep handling hero changes.
        Core.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    protected override void UpdateControls()
    {
        int currentLevel = 0;
        HeroData hero = Core.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId)) {
            currentLevel = hero.Skills[SkillId];
        }

        DictionaryInfo.HeroSkill skillInfo = Core.Game.Dictionary.HeroSkills[SkillId];

        // Level 0 has no bonus to look up, so it counts as 0.
        float currentBonus = currentLevel > 0 ? skillInfo.Levels[currentLevel].Value : 0;
        // The next level is clamped to MaxLevel. With MaxLevel 10, level 3 gives 4, level 9 gives
        // 10, and level 10 stays at 10. At the cap the added bonus in the description therefore
        // comes out as zero.
        int toUp = (currentLevel + 1 < skillInfo.MaxLevel) ? currentLevel + 1 : skillInfo.MaxLevel;

        AdditionalInfo = string.Format(Language.PalaceWarrior_AnySkill_Screen.Level3Of10, currentLevel, skillInfo.MaxLevel);
        AdditionalInfoVisibility = true;

        if (Core.Game.Dictionary.HeroSkills[SkillId].Icon != null)
            SetImage(BuildingImageProperty, Core.Game.Dictionary.HeroSkills[SkillId].Icon);
 
        Description = string.Format((string)Language.Hero_Skills.Description[SkillId], currentBonus, skillInfo.Levels[toUp].Value - currentBonus);
    }
}
