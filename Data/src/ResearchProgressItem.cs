/*
 * Shows a research timer as a progress item that also supports free completion and alliance help.
 * Accelerate opens the speed-up dialog, and FreeAccelerate asks the server to complete the
 * research directly. HelpProcess sends a help request only while IsHelpAvailable reports that no
 * request for this queue key exists yet. Clicking the icon opens the research screen at the
 * research's type.
 */
using Data;

public class ResearchProgressItem : ProgressItem {
    private readonly ResearchData _data;

    public ResearchProgressItem( ResearchData data ) : base( data ) {
        _data = data;
        // Sets the base-class flag _checkFreeAcceleration for research items.
        _checkFreeAcceleration = true;

        ActionName = Language.City_Dialog.UpgradingResearch;
        QueueData = data;
    }

    public ResearchData QueueData { get; private set; }

	/// <summary>
	/// Always true, so every research item is treated as eligible for alliance help.
	/// </summary>
	protected override bool Helpable {
		get { return true; }
	}

    public override void Accelerate() {
        PanelManager.ShowResearchSpeedup(QueueData.QueueKey);
    }


    public override void FreeAccelerate() {
        Core.Server.Research.Complete(QueueData.QueueKey);
    }

    public override void HelpProcess() {
        // Without this check a second help request could be sent for the same queue key.
        if( !IsHelpAvailable ) {
            return;
        }
        Core.Server.Alliance.RequestResearchHelp( QueueData.QueueKey );
    }

	public override void IconClick()
	{
		// The research type comes from _data, so a null data object makes the click do nothing.
		if (_data != null)
		{
			PanelManager.OpenResearches(Core.Game.User.CurrentCityId, _data.Research.Type);
		}
	}

	public override bool IsHelpAvailable {
		get {
			var user = Core.Game.User;
			// Help is available only while the user has no Research help request recorded for this
			// queue key.
			return !user.ContainsUserHelpRequest( Braredex.Vikings.Server.API.Dictionary.HelpType.Research, QueueData.QueueKey );
		}
	}
}
