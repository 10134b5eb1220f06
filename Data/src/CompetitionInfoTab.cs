/*
 * Builds the information tab for one competition in two stages. CreateControls checks that the
 * user has the competition whose id is stored under "timerId" in Data, then asks the server for
 * its details. The layout is built only when the manager raises Opened: a scroll holding a timer,
 * the picture, a description, and a main block with tasks, a reward heading and one awards list
 * per checkpoint. Clean removes both event subscriptions.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionInfoTab : DynamicControl
{
	private CompetitionData _competitionData;
	
	private Scroll _scroll;
	
	private DynamicControl _mainInfoBlock;
	
	public CompetitionInfoTab () : base ("EmptyControlWithBackground")
	{
	}

	public override void Clean()
	{
		base.Clean ();

		Core.Game.CompetitionsManager.Opened -= EventOpenHandler;
		Core.Server.Alliance.AllianceRemoved -= AllianceRemovedHandler;
	}
	
	protected override void CreateControls() 
	{		
		base.CreateControls ();

		IsFlexibleHeight = IsFlexibleWidth = true;
		
		int competitionId = Data.Get<int>("timerId");
		if (!Core.Game.User.Competitions.ContainsKey(competitionId))
		{	
			// An unknown id sends the player back to the events list without subscribing or
			// requesting anything.
			PanelManager.OpenEventsListPanel();
			return;
		}
		
		// Subscribed before the request is sent, so a reply raised during GetOpenInfo is still
		// caught.
		Core.Game.CompetitionsManager.Opened += EventOpenHandler;
		Core.Server.Competitions.GetOpenInfo(competitionId);
	}
	
	private void AddTasks()
	{
		CompetitionTasksListControl competitionTaskControl = _mainInfoBlock.AddChild<CompetitionTasksListControl>();
		
		foreach (var rule in _competitionData.Rules)
		{
			competitionTaskControl.AddChild(new CompetitionTasksListItemControl(rule), -1);
		}
	}
	
	private void AddAwards()
	{
		foreach (var checkPoint in _competitionData.CheckPoints)
		{
			// Each checkpoint gets its own awards list, and that checkpoint's presents are added
			// to the list itself, not the main block, in index order.
			DynamicControl blockControl = _mainInfoBlock.AddChild(new CompetitionAwardsListControl(checkPoint.Value), -1);
			
			for (int presentIndex = 0; presentIndex < checkPoint.Value.Presents.Count; presentIndex++)
			{
				blockControl.AddChild(new CompetitionAwardsListItemControl(checkPoint.Value.Presents[presentIndex]), -1);
			}
		}
	}
	
	private void EventOpenHandler(CompetitionData competitionData)
	{
		// Unsubscribes first so the layout is built once, even if Opened fires again.
		Core.Game.CompetitionsManager.Opened -= EventOpenHandler;
		
		_competitionData = competitionData;
		CompetitionData competition = Core.Game.User.Competitions[_competitionData.TimerId];

		if (competition == null)
		{
			return;
		}

		AddChild(new VBorderSpacingControl(16), -1);
		
		_scroll = AddChild<Scroll>();
		
		_scroll.AddChild<CompetitionTimeEllapsedControl>();
		_scroll.AddChild(new VBorderSpacingControl(7), -1);
		_scroll.AddChild(new CompetitionImageControl(), -1);
		
		_scroll.AddChild(new VBorderSpacingControl(7), -1);
		
		// A clan competition viewed by a user without an alliance gets the alliance description
		// and the simple description, instead of the normal description and the achievements
		// block.
		if (competition.CompetitionsType == CompetitionsType.CLAN &&
			Core.Game.User.Alliance == null)
		{
			_scroll.AddChild(new CompetitionAllianceDescriptionControl(competition.CompetitionsType), -1);	
		}
		else
		{
			_scroll.AddChild(new CompetitionDescriptionControl(competition.CompetitionsType), -1);
		}
		
		_scroll.AddChild(new VBorderSpacingControl(7), -1);
		
		_mainInfoBlock = _scroll.AddChild<CompetitionMainInfoControl>();
		
		if (competition.CompetitionsType == CompetitionsType.CLAN &&
			Core.Game.User.Alliance == null)
		{
			_mainInfoBlock.AddChild(new CompetitionSimpleDescriptionControl(), -1);
		}
		else
		{
			_mainInfoBlock.AddChild(new CompetitionAchievementsBlock(null), -1);
		}
		
		AddTasks();
		
		_mainInfoBlock.AddChild(new CompetitionTitleControl(Language.DailyCompetitions_Dialog.Reward), -1);
		
		AddAwards();
		
		AddChild(new VBorderSpacingControl(16), -1);
		
		Update();
		
		// Only clan competitions react to losing the alliance, by returning to the events list.
		if (competition.CompetitionsType == CompetitionsType.CLAN)
		{
			Core.Server.Alliance.AllianceRemoved += AllianceRemovedHandler;
		}
	}
	
	private void AllianceRemovedHandler()
	{
		PanelManager.OpenEventsListPanel();
	}	
}
