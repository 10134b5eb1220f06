/// <summary>
/// A captioned panel titled with the skill's localized name, holding one HeroSkillDetailsContent
/// that fills it.
/// </summary>
public class HeroSkillDetailsPanel : CaptionPanel
{
	private int SkillId;

    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;
        SkillId = Data.SkillId;
        Caption = (string)Language.Hero_Skills.Name[SkillId];
        AddChild(new HeroSkillDetailsContent());
    }
}
