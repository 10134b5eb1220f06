/*
 * Building detail content: a background control holding a scroll between two 11-unit spacers,
 * which FillPanel fills with the description, improve, progress, requirements, bonus and remove
 * blocks.
 */
using Data;

public class CommonBuildingContent : DynamicControl
{
	private Scroll _scroll;

	public CommonBuildingContent() : base("EmptyControlWithBackground"){}

	protected override void CreateControls ()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;
		base.CreateControls ();

		_scroll = new Scroll();

		AddChild(new VBorderSpacingControl(11)); 
		AddChild(_scroll); 
		AddChild(new VBorderSpacingControl(11)); 

		FillPanel();
	}

	/// <summary>
	/// Blocks appear in the scroll in the order they are added here, with 3-unit spacers after the
	/// description and after the requirements.
	/// </summary>
	private void FillPanel()
	{
		ScrollAddChild(new BuildingDescriptionBlock());
		ScrollAddChild(new VBorderSpacingControl(3)); 
		ScrollAddChild(new BuildingImproveBlock());
		
		ScrollAddChild(new BuildingProgressBlock());

		ScrollAddChild(new BuildingRequirementsBlock());

		ScrollAddChild(new VBorderSpacingControl(3)); 
		
		ScrollAddChild(new BuildingBonusBlock());

		ScrollAddChild(new BuildingRemoveBlock());
	}

	private void ScrollAddChild(DynamicControl control)
	{
		_scroll.AddChild(control);
	}
}
