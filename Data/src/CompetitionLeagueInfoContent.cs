/*
 * Builds a paged, scrollable rating list of members or alliances for one league of the user's
 * opened competition. CreateControls lays out the timer, the league selector and a scroll holding
 * a waiting load-more control, then subscribes to EventRating and requests the first page.
 * EventRatingHandler unsubscribes itself, takes the new data, advances the offset, appends rows
 * sorted by place, and adds a fresh load-more control while rows are still missing.
 * LoadMoreHandler and LeagueSelectedHandler subscribe again before each request, and a league
 * change also clears the rows and restarts paging at offset 0 with 10 per page.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionLeagueInfoContent : DynamicControl
{
	/// <summary>
	/// League whose rating is requested; My is replaced by League_1 before the selector and the
	/// first request see it.
	/// </summary>
	private CompetitionLeagueType _leagueType;
	private CompetitionData _competitionData;
	/// <summary>
	/// Offset passed as the start of the next rating request; moves forward by _membersPerPage on
	/// each reply.
	/// </summary>
	private int _from;
	private int _membersPerPage;
	private Scroll _scroll;
	private CompetitionLoadMoreControl _loadMore;

	public CompetitionLeagueInfoContent(CompetitionLeagueType leagueType)
	{
		_leagueType = leagueType;
	}
	
	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = IsFlexibleWidth = true;
		// With no opened competition nothing is built or requested, so the handlers below never
		// run with a null _competitionData.
		_competitionData = Core.Game.User.CompetitionOpened;
		if(_competitionData == null)
			return;

		var openCompetition = Core.Game.User.Competitions[_competitionData.TimerId];
		if(openCompetition == null)
			return;

		AddChild(new VBorderSpacingControl(16));
		_from = 0;
		_membersPerPage = 10;
		if(_leagueType == CompetitionLeagueType.My)
			_leagueType = CompetitionLeagueType.League_1;

		AddChild<CompetitionTimeEllapsedControl>();
		AddChild(new VBorderSpacingControl(7));
		var leaguesList = AddChild(new CompetitionLeaguesListControl(_leagueType)) as CompetitionLeaguesListControl;
		if (leaguesList != null)
			leaguesList.LeagueSelected += LeagueSelectedHandler;
		AddChild(new VBorderSpacingControl(7));
		_scroll = AddChild<Scroll>();
		_scroll.Sticked = false;
		AddChild(new VBorderSpacingControl(16));
		// This first load-more control only shows loading text and has no Clicked handler, so
		// clicking it does nothing until a reply replaces it.
		_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;
		Update();
		// Subscribing before the request makes sure the reply is caught; the handler removes
		// itself, so each subscription serves one reply.
		Core.Server.Competitions.EventRating += EventRatingHandler;
		Core.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _membersPerPage);
	}

	private void AddMembers()
	{
		var openCompetition = Core.Game.User.Competitions[_competitionData.TimerId];
		if (openCompetition == null)
			return;

		switch (openCompetition.CompetitionsType)
		{
			case CompetitionsType.Solo:
				AddSoloCompetitionMembers(openCompetition.CompetitionsType);
				break;
			case CompetitionsType.Alliance:
				AddAllianceCompetitionMembers(openCompetition.CompetitionsType);
				break;
		}
	}

	private void AddSoloCompetitionMembers(CompetitionsType type)
	{
		// Rows are sorted in place by ascending Place before they are added, e.g. places 3, 1, 2
		// are shown as 1, 2, 3.
		_competitionData.Members.Sort((x, y) => x.Place.CompareTo(y.Place));
		foreach (var member in _competitionData.Members)
		{
			var item = new CompetitionRatingItemsList(member, _competitionData, type);
			_scroll.AddChild(item);
		}
	}

	private void AddAllianceCompetitionMembers(CompetitionsType type)
	{
		_competitionData.Alliances.Sort((x, y) => x.Place.CompareTo(y.Place));
		foreach (var member in _competitionData.Alliances)
		{
			var item = new CompetitionRatingItemsList(member, _competitionData, type);
			_scroll.AddChild(item);
		}
	}

	void EventRatingHandler(CompetitionData competitionData)
	{
		Core.Server.Competitions.EventRating -= EventRatingHandler;
		_competitionData = competitionData;

		// The old button is removed before the new rows are added, so new rows follow earlier ones
		// and any new button goes last.
		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}

		// After the first reply _from moves from 0 to 10, so the next request starts at member 10.
		_from += _membersPerPage;
		if(_from > _competitionData.Total)
			_membersPerPage = _from - _competitionData.Total;

		AddMembers();

		_scroll.Update();
		// A button is offered while rows are fewer than Total: with Total 25, 20 rows get a
		// button, and 25 rows get none.
		if (_scroll.ChildCount < _competitionData.Total)
		{
			_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
			_loadMore.Clicked += LoadMoreHandler;
			_loadMore.IsWaiting = false;
		}
		Update();
	}

	void LoadMoreHandler()
	{
		if(_loadMore != null)
			_loadMore.IsWaiting = true;
		
		Core.Server.Competitions.EventRating += EventRatingHandler;
		Core.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _membersPerPage);
	}

	private void LeagueSelectedHandler(CompetitionLeagueType leagueType)
	{
		_leagueType = leagueType;
		_scroll.CleanChilds();
		_scroll.ResetPosition();
		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}
		_from = 0;
		_membersPerPage = 10;
		_loadMore = _scroll.AddChild<CompetitionLoadMoreControl>();
		_loadMore.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_loadMore.IsWaiting = true;
		Update();
		// Removing before adding keeps a still-pending subscription from an earlier request from
		// being doubled, which would handle one reply twice.
		Core.Server.Competitions.EventRating -= EventRatingHandler;
		Core.Server.Competitions.EventRating += EventRatingHandler;
		Core.Server.Competitions.GetRatingInfo(_competitionData.TimerId, _leagueType, _from, _membersPerPage);
	}
}
