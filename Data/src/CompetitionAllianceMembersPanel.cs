/*
 * Lists the alliance's members in one competition, sorted by points. CreateControls reads
 * "timerId" from the panel data. If the user has no competition with that id, it opens the events
 * list panel; otherwise it subscribes to the server's alliance-members event and requests the
 * list. The handler removes itself, then fills a scroll with one member control per member, or
 * shows a message when the list is empty. Clean removes the subscription in case no reply has come
 * yet.
 */
using System.Collections.Generic;
using Data;

public class CompetitionAllianceMembersPanel : CaptionPanel
{
	private BackgroundControl _background;

	private Scroll _scroll;

	public override void Clean()
	{
		base.Clean();
		Core.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = (IsFlexibleWidth = true);
		PanelCaption = Language.DailyCompetitions_Dialog.Connected_Win_Name_PointsMemberClan;
		_background = AddChild<BackgroundControl>();
		_background.AddChild(new VBorderSpacingControl(16));
		Update();
		int timerId = Data.Get<int>("timerId");
		if (!Core.Game.User.Competitions.ContainsKey(timerId))
		{
			PanelManager.OpenEventsListPanel();
			return;
		}
		Core.Server.Competitions.CompetitionAllianceMembers += CompetitionAllianceMembersHandler;
		Core.Server.Competitions.GetAllianceMembers(timerId);
	}

	private void CompetitionAllianceMembersHandler(CompetitionData competition)
	{
		Core.Server.Competitions.CompetitionAllianceMembers -= CompetitionAllianceMembersHandler;
		List<UserCompetitionMemberData> members = competition.Members;
		if (members.Count > 0)
		{
			// Sorts by points, highest first: points 50, 120, 80 become 120, 80, 50.
			members.Sort((UserCompetitionMemberData x, UserCompetitionMemberData y) => y.Points.CompareTo(x.Points));
			_scroll = _background.AddChild<Scroll>();
			foreach (UserCompetitionMemberData item in members)
			{
				CompetitionAllianceMemberControl child = new CompetitionAllianceMemberControl(item);
				_scroll.AddChild(child);
			}
		}
		else
		{
			MessageBlock messageBlock = new MessageBlock(Language.DailyCompetitions_Dialog.YouClanHasnotYetEarnedPointsInThisCompetition);
			_background.AddChild(messageBlock);
			messageBlock.IsFlexibleHeight = true;
		}
		_background.AddChild(new VBorderSpacingControl(16));
		Update();
	}
}
