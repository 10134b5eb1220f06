/// <summary>
/// Builds a vertical, scrolled stack for one skill: a description block followed by requirement,
/// improve, max-level and no-points blocks. Only the visibility of the last four is decided here.
/// It depends on the hero's level in the skill, the hero's free points, and whether the level 1
/// requirements are met. UpdateControls runs on creation and again on every HeroChanged event, and
/// Clean unsubscribes it.
/// </summary>
public class HeroSkillDetailsContent : DynamicControl
{
    public int SkillId;

    private Scroll scroll;

    private HeroSkillImproveBlock blockImprove;
    private HeroSkillNoPointsBlock blockNoPoints;
    private HeroSkillMaxLevelBlock blockMaxLevel;
    private HeroSkillRequirementBlock blockRequirement;

    public HeroSkillDetailsContent()
        : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        scroll = new Scroll();

        AddChild(new VBorderSpacingControl(11));
        AddChild(scroll);
        AddChild(new VBottomBorderSpacingControl(12));

        // The description block is not kept in a field because it refreshes itself and is never
        // hidden.
        scroll.AddChild(new HeroSkillDescriptionBlock());

        blockRequirement = new HeroSkillRequirementBlock();
        scroll.AddChild(blockRequirement);

        blockImprove = new HeroSkillImproveBlock();
        scroll.AddChild(blockImprove);

        blockMaxLevel = new HeroSkillMaxLevelBlock();
        scroll.AddChild(blockMaxLevel);

        blockNoPoints = new HeroSkillNoPointsBlock();
        scroll.AddChild(blockNoPoints);

        UpdateControls();
        Core.Server.Hero.HeroChanged += HeroChangedHandler;
    }

    protected override void UpdateControls()
    {
        // The skill id is re-read from Data on every update.
        SkillId = Data.SkillId;

        int currentLevel = 0;
        Data.HeroData hero = Core.Game.User.CurrentCity.Hero;
        if (hero.Skills.ContainsKey(SkillId))
            currentLevel = hero.Skills[SkillId];
        DictionaryInfo.HeroSkill skillInfo = Core.Game.Dictionary.HeroSkills[SkillId];
        int points = Core.Game.User.CurrentCity.Hero.FreePoints;

        // A skill the hero already has counts as learnable. Otherwise a true result from the
        // requirement check, negated here, marks level 1 as blocked.
        bool canLearn = currentLevel > 0;
        if (!canLearn)
            canLearn = !DataHelper.GetHeroSkillRequirementProblems(SkillId, 1, hero);

        // This test ignores canLearn. At level 0 with unmet requirements and 2 free points, both
        // this block and the requirement block are visible.
        blockImprove.Visible = (currentLevel < skillInfo.MaxLevel) && (points > 0);
        blockNoPoints.Visible = canLearn && (currentLevel < skillInfo.MaxLevel) && (points < 1);
        // Shown only when the level equals MaxLevel exactly.
        blockMaxLevel.Visible = canLearn && (currentLevel == skillInfo.MaxLevel);
        blockRequirement.Visible = !canLearn;
    }

    public override void Clean()
    {
        base.Clean();

        Core.Server.Hero.HeroChanged -= HeroChangedHandler;
    }

    private void HeroChangedHandler(UpdateTypes type, Data.HeroEventData data)
    {
        UpdateControls();
    }
}
