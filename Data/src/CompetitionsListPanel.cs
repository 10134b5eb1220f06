/*
 * Lists the user's competitions. UpdateEvents rebuilds the whole list at creation and whenever the
 * competitions manager reports an addition, a status change, or the deletion of a listed
 * competition. A rebuild clears the background, then either creates a scroll holding a hint, a
 * spacer and one item per competition, or, when no competition is visible, shows a no-quests
 * message. Items are kept in _events by TimerId so that a deletion can be checked against what is
 * shown. Clean removes the four manager subscriptions made in CreateControls.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionsListPanel : CaptionPanel
{
	private BackgroundControl _background;

	private Scroll _scroll;

	private DynamicControl _messageBlock;

	/// <summary>
	/// Items currently in the scroll, keyed by TimerId; the map is recreated on each list rebuild
	/// and cleared when the message is shown.
	/// </summary>
	private Dictionary<int, CompetitionListItem> _events;

	public override void Clean()
	{
		base.Clean();
		Core.Game.CompetitionsManager.Added -= EventsAddedHandler;
		Core.Game.CompetitionsManager.Deleted -= EventDeleteHandler;
		Core.Game.CompetitionsManager.UpdatePoints -= EventUpdatePointsHandler;
		Core.Game.CompetitionsManager.UpdateStatus -= EventUpdateStatusHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleHeight = (IsFlexibleWidth = true);
		DontCleanPanel = true;
		PanelCaption = Language.DailyCompetitions_Dialog.Win_Name;
		_background = AddChild<BackgroundControl>();
		_background.AddChild(new VBorderSpacingControl(26));
		UpdateEvents();
		Core.Game.CompetitionsManager.Added += EventsAddedHandler;
		Core.Game.CompetitionsManager.Deleted += EventDeleteHandler;
		Core.Game.CompetitionsManager.UpdatePoints += EventUpdatePointsHandler;
		Core.Game.CompetitionsManager.UpdateStatus += EventUpdateStatusHandler;
	}

	private void UpdateEvents()
	{
		if (_background != null)
		{
			// Every rebuild starts from an empty background and adds a top spacer of 16; the
			// closing spacer is added at the end.
			_background.CleanChilds();
			_background.AddChild(new VBorderSpacingControl(16));
		}
		// Only competitions whose status is not Hidden count toward the choice between the list
		// and the message.
		int visibleCount = 0;
		foreach (KeyValuePair<int, CompetitionData> competition in Core.Game.User.Competitions)
		{
			if (competition.Value.CompetitionStatus != Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Hidden)
			{
				visibleCount++;
			}
		}
		if (visibleCount > 0)
		{
			if (_scroll != null)
			{
				_scroll.CleanChilds();
			}
			if (_background != null)
			{
				// A new scroll is created on every rebuild, since clearing the background removed
				// the previous one.
				_scroll = _background.AddChild<Scroll>();
			}
			if (_messageBlock != null)
			{
				// When switching away from the message state, the stored message control is
				// cleaned and the new scroll is reset to its starting position.
				_messageBlock.Clean();
				_messageBlock = null;
				if (_scroll != null)
				{
					_scroll.ResetPosition();
				}
			}
			AddHint();
			if (_scroll != null)
			{
				_scroll.AddChild(new VBorderSpacingControl(7));
			}
			AddEventsList();
		}
		else
		{
			if (_events != null)
			{
				_events.Clear();
			}
			if (_messageBlock != null)
			{
				// A message from the previous rebuild was removed with the background children
				// above, so the stale reference is dropped and the message is added again.
				_messageBlock = null;
			}
			if (_background != null)
			{
				_messageBlock = _background.AddChild(new MessageBlock(Language.DailyCompetitions_Dialog.NoDailyQuests));
			}
			_messageBlock.IsFlexibleHeight = true;
		}
		if (_scroll != null)
		{
			_scroll.Update();
		}
		if (_background != null)
		{
			_background.AddChild(new VBorderSpacingControl(16));
		}
		Update();
	}

	private void AddHint()
	{
		CompetitionHintControl child = new CompetitionHintControl();
		_scroll.AddChild(child);
		child.Text = Language.DailyCompetitions_Dialog.ParticipateInDailyCompetitionsAndGetForThisVariousItemsResourcesGoldAndOtherValuablePrizesWhichWillProvideYouWithAdditionalAdvantageOverEnemy;
		child.Update();
	}

	private void AddEventsList()
	{
		if (_events != null)
		{
			_events.Clear();
		}
		// Each rebuild starts a fresh map, so items from earlier rebuilds are no longer referenced
		// here.
		_events = new Dictionary<int, CompetitionListItem>();
		List<CompetitionData> inactiveCompetitions = new List<CompetitionData>();
		List<CompetitionData> activeCompetitions = new List<CompetitionData>();
		List<CompetitionData> finishedCompetitions = new List<CompetitionData>();
		// Competitions are grouped by status; Hidden competitions, and any status other than
		// Inactive, Active and Finished, are not listed.
		foreach (KeyValuePair<int, CompetitionData> competition in Core.Game.User.Competitions)
		{
			if (competition.Value.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Inactive)
			{
				inactiveCompetitions.Add(competition.Value);
			}
			if (competition.Value.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Active)
			{
				activeCompetitions.Add(competition.Value);
			}
			if (competition.Value.CompetitionStatus == Braredex.Vikings.Server.API.Dictionary.CompetitionStatus.Finished)
			{
				finishedCompetitions.Add(competition.Value);
			}
		}
		// Each group is sorted by remaining time, shortest first, and the groups are added in the
		// order inactive, active, finished; two active competitions with remaining times 300 and
		// 60 show the 60 one first.
		inactiveCompetitions.Sort((CompetitionData x, CompetitionData y) => x.RemainingTime.CompareTo(y.RemainingTime));
		activeCompetitions.Sort((CompetitionData x, CompetitionData y) => x.RemainingTime.CompareTo(y.RemainingTime));
		finishedCompetitions.Sort((CompetitionData x, CompetitionData y) => x.RemainingTime.CompareTo(y.RemainingTime));
		foreach (CompetitionData competitionData in inactiveCompetitions)
		{
			CompetitionListItem competitionListItem = new CompetitionListItem(competitionData);
			// The control returned by AddChild is stored under the competition's TimerId.
			_events[competitionData.TimerId] = (CompetitionListItem)_scroll.AddChild(competitionListItem);
		}
		foreach (CompetitionData competitionData in activeCompetitions)
		{
			CompetitionListItem competitionListItem = new CompetitionListItem(competitionData);
			_events[competitionData.TimerId] = (CompetitionListItem)_scroll.AddChild(competitionListItem);
		}
		foreach (CompetitionData competitionData in finishedCompetitions)
		{
			CompetitionListItem competitionListItem = new CompetitionListItem(competitionData);
			_events[competitionData.TimerId] = (CompetitionListItem)_scroll.AddChild(competitionListItem);
		}
	}

	private void EventsAddedHandler(List<int> keys)
	{
		// Any addition rebuilds the whole list; the list of added keys is not used.
		UpdateEvents();
	}

	private void EventDeleteHandler(int timerId)
	{
		// Deleting a competition that is not shown, or one deleted before any list was built,
		// causes no rebuild.
		if (_events == null || !_events.ContainsKey(timerId))
		{
			return;
		}
		UpdateEvents();
	}

	private void EventUpdatePointsHandler(CompetitionData competitionData)
	{
	}

	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		// A status change can move a competition between groups, or into or out of Hidden, so the
		// whole list is rebuilt.
		UpdateEvents();
	}
}
