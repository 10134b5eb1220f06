/// <summary>
/// Flexible modal backdrop whose preferred size is a default Point, so layout flexibility decides
/// its size.
/// </summary>
public class ModalBackground : DynamicControl
{
	public ModalBackground() : base("EnemyPlayerPanel/Modal/DialogBack")
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
	}

	public override Point PreferableSize
	{
		get { return new Point(); }
	}
}
