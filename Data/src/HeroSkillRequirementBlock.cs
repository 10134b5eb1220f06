/*
 * Lists the skills that block learning a skill at level 1, one row per unmet requirement, and
 * hides itself when there are none. The rows are rebuilt whenever HeroSkillUpdated runs. The
 * block's height follows the measured size of the row table.
 */
using DictionaryInfo;
using UnityEngine;
using EZData;

public class HeroSkillRequirementBlock : BaseBlock
{
    private readonly EZData.Property<string> _privateRequirementsTextProperty = new EZData.Property<string>();
    public EZData.Property<string> RequirementsTextProperty { get { return _privateRequirementsTextProperty; } }
    public string RequirementsText { get { return RequirementsTextProperty.GetValue(); } set { RequirementsTextProperty.SetValue(value); } }

    public HeroSkillRequirementBlock() : base("Hero/HeroSkillRequirementBlock")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            Bounds contentSize = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // The width is fixed and the height is the table's height plus 84. For example, a
            // table 200 high gives 284.
            return new Point(Mathf.RoundToInt(740), Mathf.RoundToInt(contentSize.size.y + 84));
        }
    }

    /// <summary>
    /// Content bounds are measured on the "Table" child of the prefab instance.
    /// </summary>
    protected override Transform ContentTransform { get { return Instance.transform.Find("Table"); } }
    
    protected override void HeroSkillUpdated()
    {
        base.HeroSkillUpdated();
        // The caption is set before the Data check, so it is present even when there is no data.
        RequirementsText = string.Format(Language.PalaceWarrior_AnySkill_Screen.RequirementsForUpgradingSkillUpToLevelN, 1);

        if (Data == null)
            return;

        // Old rows are removed first so repeated updates do not stack duplicates.
        CleanChilds();
        int skillId = Data.SkillId;
     
        Condition problems = DataHelper.GetHeroSkillUpgradeProblems(skillId, 1, Data.CityId);
        // A null result or an empty list hides the whole block.
        if (problems == null || problems.Requirements.Count == 0)
        {
            Visible = false;
            return;
        }

        foreach (RequirementBase requirement in problems.Requirements)
        {
            AddChild(new VBorderSpacingControl(6));
            // Every requirement is cast to HeroSkillRequirement; any other kind would throw
            // InvalidCastException.
            AddChild(new HeroSkillRequirementItem((HeroSkillRequirement)requirement));
        }
        Visible = true;
    }
}
