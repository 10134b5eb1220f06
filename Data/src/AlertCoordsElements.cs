/*
 * Alert content that shows a map point: CreateControls reads a Point stored under "point" in the
 * control's Data and copies its X and Y into two bound integer properties.
 */
using EZData;

public class AlertCoordsElements : AlertContentElements
{
	// region Property
	private readonly Property<int> _privatePositionXProperty = new Property<int>();
	public Property<int> PositionXProperty
	{
		get { return _privatePositionXProperty; }
	}
	
	public int PositionX
	{
		get { return PositionXProperty.GetValue(); }
		set { PositionXProperty.SetValue(value); }
	}
	
	// region Property
	private readonly Property<int> _privatePositionYProperty = new Property<int>();
	public Property<int> PositionYProperty
	{
		get { return _privatePositionYProperty; }
	}
	
	public int PositionY
	{
		get { return PositionYProperty.GetValue(); }
		set { PositionYProperty.SetValue(value); }
	}

	public AlertCoordsElements() : base("AlertDialog/AlertCoordsElements"){}

	/// <summary>
	/// Reports a default Point instead of a measured size.
	/// </summary>
	public override Point PreferableSize
	{
		get { return new Point(); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Data must already hold a Point under "point" before CreateControls runs.
		PositionX = Data.Get<Point>("point").X;
		PositionY = Data.Get<Point>("point").Y;
	}
}
