/// <summary>
/// List box that scrolls top to bottom and exposes its absolute scroll position both as an offset
/// and as the Y of a vector.
/// </summary>
public class Scroll : ListBox
{
	public int AbsoluteYOffset { get { return ScrollAbsolutePosition; } }
	public UnityEngine.Vector2 DragAmount { get { return new UnityEngine.Vector2(0, ScrollAbsolutePosition); } }

	public void ResetPosition(UnityEngine.Vector2 targetPos = default(UnityEngine.Vector2))
	{
		// targetPos.y is a fraction of the maximum position: 0.5 with a maximum of 800 scrolls to
		// 400, and the default vector scrolls to position 0.
		int position = UnityEngine.Mathf.RoundToInt(targetPos.y * MaxScrollAbsolutePosition);
		ScrollToPosition(position);
	}
	public void UpdatePosition()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		ListDirection = UIListBox.ListDirection.TopToBottom;
		Anchor = HorizontalAnchor.Center;
	}
}
