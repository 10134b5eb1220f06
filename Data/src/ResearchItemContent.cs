/*
 * Builds the detail view for one research: a scroll holding the description, improve, progress,
 * requirement and bonus blocks, between a top and a bottom spacer. It writes its research type
 * into Data.ResearchType before the blocks are created.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchItemContent : DynamicControl
{
	public ResearchItemContent(ResearchType researchType) : base("EmptyControl")
	{
		ResearchType = researchType;
	}

	public ResearchType ResearchType { get; private set; }

	#region Implementation of DynamicControl

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleHeight = IsFlexibleWidth = true;
	
		var scroll = new Scroll();
		AddChild(new VBorderSpacingControl(11));
		AddChild(scroll);
		AddChild(new VBottomBorderSpacingControl(12));

		Data.ResearchType = ResearchType;
		scroll.AddChild(new ResearchDescriptionBlock(true));
		scroll.AddChild(new VBorderSpacingControl(3));
		scroll.AddChild(new ResearchImproveBlock());
		scroll.AddChild(new ResearchProgressBlock());
		scroll.AddChild(new ResearchRequirementBlock());
		scroll.AddChild(new VBorderSpacingControl(3));
		scroll.AddChild(new ResearchBonusBlock());
	}
	#endregion
}
