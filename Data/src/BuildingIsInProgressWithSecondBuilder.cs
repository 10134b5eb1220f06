using Braredex.Vikings.Server.API;

public class BuildingIsInProgressWithSecondBuilder : DynamicControl
{
	public BuildingIsInProgressWithSecondBuilder() : base("EnemyPlayerPanel/Modal/DialogBack")
	{
	}

	public override Point PreferableSize
	{
		// This dialog is taller than the one-builder dialog, 566 by 615.
		get { return new Point(566,615); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new BuildingIsInProgressWithSecondBuilderContent ());
	}

}
