/*
 * Keeps the user's competitions dictionary in step with server competition events and re-raises
 * each change through its own events. The add, delete and status handlers set a dirty flag. The
 * GetNotCompletedCompetitions getter rebuilds its sorted Started and Preview lists only while that
 * flag is set. Open, rating and points events never set the flag. Every handler except add ignores
 * a competition whose TimerId is not already in the dictionary.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionsManager : BaseManager
{
	/// <summary>
	/// Starts false. Until an add, delete or status event sets it, the cached lists stay empty and
	/// the getter returns 0.
	/// </summary>
	private bool _competitionChanged;
	/// <summary>
	/// Started and Preview competitions, each in ascending RemainingTime order, rebuilt only when
	/// the flag is set.
	/// </summary>
	private readonly List<CompetitionData> _started = new List<CompetitionData>();
	private readonly List<CompetitionData> _preview = new List<CompetitionData>();

	public CompetitionsManager()
	{
		Core.Server.Competitions.EventAdd        += EventAddHandler;
		Core.Server.Competitions.EventDelete     += EventDeleteHandler;
		Core.Server.Competitions.EventOpen       += EventOpenHandler;
		Core.Server.Competitions.EventRating     += EventRatingHandler;
		Core.Server.Competitions.EventUpdatePoints  += EventUpdatePointsHandler;
		Core.Server.Competitions.EventUpdateStatus  += EventUpdateStatusHandler;
	}

	public event ParameterHandler<List<int>> Added;
	public event ParameterHandler<int> Deleted;
	public event ParameterHandler<CompetitionData> Opened;
	public event ParameterHandler<CompetitionData> Rating;
	public event ParameterHandler<CompetitionData> UpdatePoints;
	public event ParameterHandler<CompetitionData> UpdateStatus;
	public event EmptyHandler Changed;
	
	/// <summary>
	/// Started competitions take priority over Preview ones. With started timers of 30 and 90 and a
	/// preview of 10, the result is 30. Returns 0 when there is no user or neither kind is present.
	/// </summary>
	public float GetNotCompletedCompetitions 
	{
		get
		{
			if (Core.Game.User == null)
			{
				return 0;
			}
			if (_competitionChanged)
			{
				_competitionChanged = false;
				_started.Clear();
				_preview.Clear();
				foreach (var competitionData in Core.Game.User.Competitions) {
					switch (competitionData.Value.CompetitionStatus) {
					case CompetitionStatus.Pending:
					case CompetitionStatus.Completed:
					case CompetitionStatus.Finished:
						break;
					case CompetitionStatus.Started:
						_started.Add(competitionData.Value);
						break;
					case CompetitionStatus.Preview:
						_preview.Add(competitionData.Value);
						break;
					}
				}
				// Sorting happens only at rebuild time, but the first element's RemainingTime is
				// read again on each call.
				_started.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
				_preview.Sort((x, y) => x.RemainingTime.CompareTo(y.RemainingTime));
			}
			
			if (_started.Count > 0)
			{
				return _started[0].RemainingTime;
			}
			if (_preview.Count > 0)
			{
				return _preview[0].RemainingTime;
			}
			return 0f;
		}
	}
	
	private void EventAddHandler(CompetitionEventData data)
	{
		// Set even when every incoming event turns out to be a duplicate.
		_competitionChanged = true;
		var response = new List<int>();
		for (var i = 0; i < data.Events.Count; ++i)
		{
			var competitionData = data.Events[i];
			// Entries already known by TimerId are skipped, so the Added list holds only new ids
			// and may be empty; Added still fires.
			if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId))
			{
				continue;
			}
			AddTimer(competitionData);
			Core.Game.User.Competitions[competitionData.TimerId] = competitionData;
			response.Add(competitionData.TimerId);
		}
		if (Added != null)
		{
			Added(response);
		}

		if(Changed != null)
			Changed();
	}

	private void EventDeleteHandler(CompetitionData competitionData)
	{
		if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
		{
			return;
		}
		_competitionChanged = true;
		// RemoveTimer gets the stored instance, not the incoming one, so the lookup has to happen
		// before the entry is removed.
		RemoveTimer(Core.Game.User.Competitions[competitionData.TimerId]);
		Core.Game.User.Competitions.Remove(competitionData.TimerId);
		if (Deleted != null)
		{
			Deleted(competitionData.TimerId);
		}
		if(Changed != null)
			Changed();
	}

	private void EventOpenHandler(CompetitionData competitionData)
	{
		if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
		{
			return;
		}
		// Open and rating events leave both the dirty flag and Changed untouched.
		Core.Game.User.CompetitionOpened = competitionData;
		if (Opened != null)
		{
			Opened(competitionData);
		}
	}

	private void EventRatingHandler(CompetitionData competitionData)
	{
		if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
		{
			return;
		}
		Core.Game.User.CompetitionRating = competitionData;
		if (Rating != null)
		{
			Rating(competitionData);
		}
	}

	private void EventUpdatePointsHandler(CompetitionData competitionData)
	{
		if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
		{
			return;
		}
		// Points are merged only into the opened competition when its TimerId matches. This method
		// does not update the dictionary entry and leaves the flag clear.
		if (Core.Game.User.CompetitionOpened != null && Core.Game.User.CompetitionOpened.TimerId == competitionData.TimerId)
		{
			Core.Game.User.CompetitionOpened.Update(competitionData);
		}
		if (UpdatePoints != null)
		{
			UpdatePoints(competitionData);
		}

		if(Changed != null)
			Changed();
	}

	private void EventUpdateStatusHandler(CompetitionData competitionData)
	{
		if (Core.Game.User.Competitions.ContainsKey(competitionData.TimerId) == false)
		{
			return;
		}
		_competitionChanged = true;
		Core.Game.User.Competitions[competitionData.TimerId].Update(competitionData);
		if (UpdateStatus != null)
		{
			// Listeners receive the merged stored instance rather than the incoming object.
			UpdateStatus(Core.Game.User.Competitions[competitionData.TimerId]);
		}

		if(Changed != null)
			Changed();
	}
}
