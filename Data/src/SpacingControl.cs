/// <summary>
/// Empty spacer whose preferred size is the settable Size, given as a width and height or, from
/// subclasses, as a Point.
/// </summary>
public class SpacingControl : DynamicControl
{
	public SpacingControl(int width = 0, int height = 0) : this(new Point(width, height))
	{
	}
	protected SpacingControl(Point size) : base("EmptyControl")
	{
		Size = size;
	}

	public Point Size { get; set; }

	public override Point PreferableSize
	{
		get { return Size; }
	}
}
