/// <summary>
/// A 570 by 574 bordered background that holds a 5-pixel top spacer followed by the
/// MaterialInfoBlock.
/// </summary>
public class MaterialInfoBackground : DynamicControl
{
	public override global::Point PreferableSize
	{
		get
		{
			return new global::Point(570, 574, 0);
		}
	}

	public MaterialInfoBackground()
		: base("EmptyControlWithBackgroundAndBorder")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.AddChild(new VBorderSpacingControl(5), -1);
		base.AddChild(new MaterialInfoBlock(), -1);
	}
}
