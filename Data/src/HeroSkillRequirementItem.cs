/*
 * One row of the requirement list, showing the required skill's icon and a text with its name and
 * required level. The requirement is fixed at construction and rendered when the controls are
 * created.
 */
using DictionaryInfo;
using UnityEngine;

public class HeroSkillRequirementItem : BaseBlock
{
    /// <summary>
    /// Read only in CreateControls, after the constructor has stored it.
    /// </summary>
    private readonly HeroSkillRequirement _requirement;
    private readonly EZData.Property<UnityEngine.Texture2D> _privateSkillImageProperty = new EZData.Property<UnityEngine.Texture2D>();
    public EZData.Property<UnityEngine.Texture2D> SkillImageProperty { get { return _privateSkillImageProperty; } }
    public UnityEngine.Texture2D SkillImage { get { return SkillImageProperty.GetValue(); } set { SkillImageProperty.SetValue(value); } }
    private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
    public EZData.Property<string> TextProperty { get { return _privateTextProperty; } }
    public string Text { get { return TextProperty.GetValue(); } set { TextProperty.SetValue(value); } }

    public HeroSkillRequirementItem(HeroSkillRequirement requirement)
        : base("Hero/HeroSkillRequirementItem")
    {
        _requirement = requirement;
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        HeroSkill heroSkillInfo =  Core.Game.Dictionary.HeroSkills[_requirement.SkillId];
        // The text is the skill name followed, in parentheses, by the required level number and
        // the localized word for level.
        Text = string.Format("{0} ({1} {2})", (string)Language.Hero_Skills.Name[_requirement.SkillId],
            _requirement.Level, Language.PalaceWarrior_AnySkill_Screen.Level);

        // When the dictionary has no icon, SkillImage is left unset.
        if (heroSkillInfo.Icon != null)
            SetImage(SkillImageProperty, heroSkillInfo.Icon);
    }
}
