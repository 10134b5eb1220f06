/*
 * Parses one competition event into lookup tables and lists during construction, while scalar
 * fields are read lazily through the cached getters of the timer base. The constructor fills
 * captions, checkpoints, rules, winner brackets, members and descriptions, in that order. Members
 * go to either Members or Alliances, depending on the competition type already stored for the same
 * id on the current user. WinnersSortedByPlaces expands the winner brackets into one entry per
 * place.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class CompetitionData : TimerData
{

	/// <summary>
	/// Runs inside the constructor after the base has stored the node, because it reads "mem" and
	/// TimerId from it; an absent or non-array "mem" leaves both member lists empty.
	/// </summary>
	private void ParseMembers()
	{
		JSONArray mem = _data["mem"].AsArray;
		if (mem == null)
			return;
        // The type comes from the competition already held under this TimerId in the user's
        // Competitions, not from this node's own "tid"; when no entry exists yet, members are
        // parsed as users.
        CompetitionData comp = Core.Game.User.Competitions.ContainsKey(TimerId) ? Core.Game.User.Competitions[TimerId] : null;
        // Any type other than User or Alliance matches no case, so no members are added.
        switch (comp != null ? comp.CompetitionsType : CompetitionsType.User)
        {
            case CompetitionsType.User:
                foreach (var p in mem) {
                    UserCompetitionMemberData user = new UserCompetitionMemberData(p);
                    Members.Add(user);
                }
                break;
            case CompetitionsType.Alliance:
                foreach (var p in mem) {
                    AllianceCompetitionMemberData alliance = new AllianceCompetitionMemberData(p);
                    Alliances.Add(alliance);
                }
                break;
        }
	}

    /// <summary>
    /// Caption and Description map a language code to text; a later entry with the same code
    /// overwrites an earlier one.
    /// </summary>
    public readonly Dictionary<string, string> Caption = new Dictionary<string, string>();
    public readonly Dictionary<int, CompetitionCheckPoint> CheckPoints = new Dictionary<int, CompetitionCheckPoint>();
    public readonly Dictionary<CompetitionRuleType, int> Rules = new Dictionary<CompetitionRuleType, int>();
    public readonly Dictionary<string, string> Description = new Dictionary<string, string>();
    public readonly List<CompetitionWinnerData> WinnersPlaces = new List<CompetitionWinnerData>();
    public readonly List<UserCompetitionMemberData> Members = new List<UserCompetitionMemberData>();
    public readonly List<AllianceCompetitionMemberData> Alliances = new List<AllianceCompetitionMemberData>();

    public CompetitionData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
	{
	    JSONArray captions = data["cap"].AsArray;
        if (captions != null)
            foreach (JSONNode caption in captions) {
                Caption[caption["l"]] = caption["t"];
            }
        JSONArray checkPoints = data["pnt"].AsArray;
        if (checkPoints != null)
            foreach (JSONNode checkPointNode in checkPoints) {
                CompetitionCheckPoint checkPoint = new CompetitionCheckPoint(checkPointNode);
                // Keyed by PointId, so when an id repeats, the last checkpoint read is kept.
                CheckPoints[checkPoint.PointId] = checkPoint;
            }
        JSONArray rules = data["rul"].AsArray;
        if (rules != null)
            foreach (JSONNode ruleNode in rules) {
                // Each rule's "rid" is cast to the enum key and "v" becomes its value; repeated
                // ids overwrite.
                Rules[(CompetitionRuleType)ruleNode["rid"].AsInt] = ruleNode["v"].AsInt;
            }
        JSONArray winners = _data["win"].AsArray;
        if (winners != null)
            foreach (JSONNode winnerNode in winners) {
                CompetitionWinnerData winner = new CompetitionWinnerData(winnerNode);
                WinnersPlaces.Add(winner);
            }
        // Members are parsed after the winners and before the descriptions; ParseMembers chooses
        // the target list.
        ParseMembers();
        JSONArray descriptions = data["dsc"].AsArray;
        if (descriptions != null)
            foreach (JSONNode descriptionNode in descriptions) {
                Description[descriptionNode["l"]] = descriptionNode["t"];
            }
    }

	public int TimerId
	{
		get
		{
			return GetCachedInt("eid");
		}
	}

    public CompetitionsType CompetitionsType
	{
		get
		{
			return (CompetitionsType)GetCachedInt("tid");
		}
	}

    public CompetitionStatus CompetitionStatus
	{
		get
		{
			return (CompetitionStatus)GetCachedInt("sid");
		}
	}


    public CompetitionLeagueType LeagueType
	{
		get
		{
			return (CompetitionLeagueType)GetCachedInt("lid");
		}
	}

	public string ImageUrl
	{
		get
		{
			return GetCachedString("url");
		}
	}

	public int CurrentCheckPointid
	{
		get
		{
			return GetCachedInt("cur");
		}
	}

	/// <summary>
	/// Reads the integer under "p" and widens it to float.
	/// </summary>
	public float Points
	{
		get
		{
			return GetCachedInt("p");
		}
	}

	public int Place
	{
		get
		{
			return GetCachedInt("pl");
		}
	}

	public int PointsValue
	{
		get
		{
			return GetCachedInt("v");
		}
	}

	public int CheckPointId
	{
		get
		{
			return GetCachedInt("pid");
		}
	}

	public int Total
	{
		get
		{
			return GetCachedInt("tot");
		}
	}

	/// <summary>
	/// Returns one entry per place, where index n-1 holds the bracket covering place n; gaps are
	/// filled from nearby brackets.
	/// </summary>
	public List<CompetitionWinnerData> WinnersSortedByPlaces()
	{
		// The highest Max sets the number of places in the list.
		var maxCount = WinnersPlaces.Count > 0 ? WinnersPlaces[0].Max : 0;
		for (int i = 0; i < WinnersPlaces.Count; i++)
		{
			if (WinnersPlaces[i].Max > maxCount)
				maxCount = WinnersPlaces[i].Max;
		}

		// Pre-filled with nulls so that places can be assigned by index; with no brackets the
		// result is empty.
		var result = new List<CompetitionWinnerData>(maxCount);
		for (int i = 0; i < maxCount; i++)
			result.Add(null);

		// Places are numbered from 1, so a bracket with Min 3 and Max 4 fills indexes 2 and 3;
		// where brackets overlap, the later one wins.
		foreach (var item in WinnersPlaces)
		{
			for (int i = item.Min; i <= item.Max; i++)
				result[i - 1] = item;
		}

		// The body runs at most once, at the first empty place; if every place is covered, the
		// list is returned as built.
		foreach (var cd in result)
		{
			if (cd != null) continue;
			CompetitionWinnerData pvCopy = null;
			// Finds the first filled place, which is used for any empty places before it.
			for (var i = 0; i < result.Count; i++)
			{
				if (result[i] != null) { pvCopy = result[i]; break; }
			}
			if (pvCopy != null)
			{
				// Each later gap copies the nearest filled place before it. Example: brackets 3-4
				// as A and 6-6 as B give [null, null, A, A, null, B], which becomes [A, A, A, A,
				// A, B].
				for (var i = 0; i < result.Count; i++)
				{
					if (result[i] == null) { result[i] = pvCopy; continue; }
					pvCopy = result[i];
				}
			}
			// Leaving here also stops the enumerator, which would otherwise throw because the list
			// was changed by index during the loop.
			break;
		}
		return result;
	}
}
