/// <summary>
/// Vertical spacer that matches its base except for a default height of 12.
/// </summary>
public class VBottomBorderSpacingControl : VBorderSpacingControl
{
	public VBottomBorderSpacingControl(int height = 12) : base(height)
	{
	}
}
