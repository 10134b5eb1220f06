/// <summary>
/// Goes back one panel when the server reports the alliance removed. The handler unsubscribes
/// itself before going back, so it acts once, and Clean also unsubscribes.
/// </summary>
public class AllianceChangeInfoControl : DynamicControl
{
	public AllianceChangeInfoControl(string prefabName = null)
		: base(prefabName)
	{
	}

	public override void Clean()
	{
		base.Clean();
		Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
	}

	private void AllianceRemovedHandler()
	{
		Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
		PanelManager.Back();
	}
}
