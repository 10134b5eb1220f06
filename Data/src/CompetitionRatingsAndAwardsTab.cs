/*
 * A tab that shows league information for the competition the user currently has open. It adds
 * nothing when no competition is open, or when that competition's entry in the user's competitions
 * is null.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionRatingsAndAwardsTab : DynamicControl
{
	public CompetitionRatingsAndAwardsTab()
		: base("EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = (IsFlexibleWidth = true);
		CompetitionData competitionOpened = Core.Game.User.CompetitionOpened;
		if (competitionOpened == null)
		{
			return;
		}
		CompetitionData competitionData = Core.Game.User.Competitions[competitionOpened.TimerId];
		if (competitionData == null)
		{
			return;
		}
		// Alliance competitions fall back to the Discovery league when the user has no alliance;
		// every other case uses the league of the open competition.
		Braredex.Vikings.Server.API.Dictionary.CompetitionLeagueType leagueType = Braredex.Vikings.Server.API.Dictionary.CompetitionLeagueType.Discovery;
		if (competitionData.CompetitionsType != Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_Alliance || (competitionData.CompetitionsType == Braredex.Vikings.Server.API.Dictionary.CompetitionsType.Competition_Alliance && Core.Game.User.Alliance != null))
		{
			leagueType = competitionOpened.LeagueType;
		}
		AddChild(new CompetitionLeagueInfoContent(leagueType));
		Update();
	}
}
