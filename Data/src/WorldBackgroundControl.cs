/// <summary>
/// Empty control with a background and border, with a zero preferable size.
/// </summary>
public class WorldBackgroundControl : DynamicControl
{
	public WorldBackgroundControl() : base("EmptyControlWithBackgroundAndBorder")
	{
	}

	public override Point PreferableSize => new Point();
}
