/*
 * Each frame copies Origin's drag position to Target at one eighth of its amount, only when the
 * position has changed. It also resets Target's bounds while they have zero height.
 */
using UnityEngine;

public class ResearchScrollControl : MonoBehaviour
{
	public UIScrollView Origin;
	public UIScrollView Target;

	private Vector2 oldDragAmount = Vector2.one;
	
	private void Update()
	{
		if(Target == null || Origin == null)
			return;

		
		if(Mathf.Approximately(Target.bounds.size.y, 0))
		{
			Target.ResetBounds();
			Target.SetDragAmount(1, 1, false);
		}
		
		var currentDragAmount = Origin.GetDragAmount();

		if (currentDragAmount != oldDragAmount) {
			oldDragAmount = currentDragAmount;
			Target.SetDragAmount(currentDragAmount.x/8, currentDragAmount.y/8, false);
		}
	}
}
