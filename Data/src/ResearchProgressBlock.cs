/*
 * Shows the timer and actions for this view's research while it is in the research queue.
 * ResearchUpdated finds the queue entry and keeps it in _queueData, which the time update and
 * every button handler read.
 */
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchProgressBlock : ProgressBlock
{
	private ResearchData _queueData;
	
	public ResearchProgressBlock() : base("Blocks/Progress")
	{
	}

	#region Overrides of ProgressBlock

	protected override void ResearchUpdated()
	{
		base.ResearchUpdated();
		
		if (Data == null)
			return;
		
		var type = Data.Get<ResearchType>("researchType");
		var inqueue = ResearchManager.FindResearchQueueByType(type);
		// Once the research is out of the queue the block hides. If the data holds a nonzero
		// "openResearchAfterComplete", all panels close and the research screen reopens at that
		// research.
		if (inqueue == null)
		{
			Visible = false;
			if (Data.Get<ResearchType>("openResearchAfterComplete") != 0)
			{
				ResearchType oResearch = Data.Get<ResearchType>("openResearchAfterComplete");
				PanelManager.CloseAll();
				PanelManager.OpenResearches(Core.Game.User.CurrentCityId, oResearch);
			}
			return;
		}
		
		// _queueData keeps the last entry found and is not cleared when the research leaves the
		// queue.
		_queueData = inqueue;
		Visible = true;
		Description = Language.Researches_Dialog.ResearchInProgress;
	}

	protected override void UpdateProgressTime()
	{
		if (_queueData == null)
			return;

		// Free completion is offered below the free speed-up threshold. Alliance help is offered
		// only without free completion, with no help request for this queue key, and with an
		// alliance whose id is positive.
		FreeBoostEnabled = _queueData.RemainingTime < DataHelper.GetFreeSpeedupSeconds();
		TimeLeft = Helper.SecondsToString(_queueData.RemainingTime, " ");
		ScrollValue = (_queueData.TotalTime - _queueData.RemainingTime) / _queueData.TotalTime;
		HelpEnabled = !FreeBoostEnabled && IsHelpAvailable && Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id > 0;
	}

	public override void CancelClick()
	{
		base.CancelClick();
		PanelManager.ShowCancelResearch(_queueData.QueueKey);
	}

	public override void BoostClick()
	{
		base.BoostClick();
		PanelManager.ShowResearchSpeedup(_queueData.QueueKey);
	}

	public override void FreeBoostClick()
	{
		base.FreeBoostClick();
		Core.Server.Research.Complete(_queueData.QueueKey);
	}

	public override bool IsHelpAvailable{
		get{ return !Core.Game.User.ContainsUserHelpRequest(HelpType.Research, _queueData.QueueKey, 0); }
	}

	public override void HelpClick()
	{
		Core.Server.Alliance.RequestResearchHelp(_queueData.QueueKey);
	}

	#endregion
}
