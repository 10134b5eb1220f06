/*
 * Modal dialog frame, 566 by 500, that adds a single busy-builder content panel as its child when
 * building its controls.
 */
using EZData;
using Braredex.Vikings.Server.API;

public class BuildingIsInProcessContainer : DynamicControl
{
	public BuildingIsInProcessContainer() : base("EnemyPlayerPanel/Modal/DialogBack")
	{
	}

	public override Point PreferableSize
	{
		get { return new Point(566,500); }
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		AddChild(new BuildingIsInProcessContent ());
	}

}
