/// <summary>
/// Background content holding the hero equipment block between a 16-unit top spacer and a 14-unit
/// bottom spacer.
/// </summary>
public class HeroContent : DynamicControl
{
	public HeroContent() : base("EmptyControlWithBackground"){}


	protected override void CreateControls ()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls ();

		AddChild(new VBorderSpacingControl(16)); 
		AddChild(new HeroEquipmentBlock());
		AddChild(new VBottomBorderSpacingControl(14)); 
	}
}
