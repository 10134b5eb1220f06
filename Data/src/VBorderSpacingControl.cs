/// <summary>
/// Vertical spacer of zero width and default height 11 that needs no context binding.
/// </summary>
public class VBorderSpacingControl : SpacingControl
{
	public VBorderSpacingControl(int height = 11): base(0, height)
	{
		RequireContextBinding = false;
	}
}
