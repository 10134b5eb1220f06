/*
 * Wraps competition content in a fixed-width block whose height follows its children under the
 * "childs" transform.
 */
using UnityEngine;

public class CompetitionMainInfoControl : DynamicControl
{	
	public CompetitionMainInfoControl() : base("Competitions/CompetitionMainInfoControl")
	{
	}
	
	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("childs");
		}
	}
	
	public override Point PreferableSize
	{
		get
		{
			Bounds relativeBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// Width is fixed at 768, and height is the children's rounded height plus 22, so 300.4
			// gives 322.
			return new Point(768, Mathf.RoundToInt(relativeBounds.size.y) + 22);
		}	
	}
	
	protected override void CreateControls() 
	{		
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
	}
}
