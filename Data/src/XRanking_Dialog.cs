/*
 * Supplies the text for a ranking dialog. String properties read Language.listId by key on every
 * access. Three JSONArray properties each build their list once, on first read, and return the
 * cached instance afterwards. RatingType_Zero and RatingType hold six entries each, and Periods
 * holds four. Because the arrays are cached, they keep the language that was loaded when they were
 * first read.
 */
using SimpleJson;
using UnityEngine;

public class XRanking_Dialog
{
	/// <summary>
	/// Each of these three caches stays null until its own getter runs; none is ever reset.
	/// </summary>
	JSONArray _RatingType_Zero;
	JSONArray _RatingType;
	JSONArray _Periods;


	public string Kingdom
	{
		get
		{
			return Language.listId["id6385"];
		}
	}

	public string MainRanking
	{
		get
		{
			return Language.listId["id7546"];
		}
	}

	public string OtherRankings
	{
		get
		{
			return Language.listId["id7547"];
		}
	}

	public string Tab_Clans
	{
		get
		{
			return Language.listId["id6383"];
		}
	}

	public string Tab_Jarls
	{
		get
		{
			return Language.listId["id6382"];
		}
	}

	public string Connected_Win_Name_RankingPeriod
	{
		get
		{
			return Language.listId["id7692"];
		}
	}

	public string Tab_Mine
	{
		get
		{
			return Language.listId["id6384"];
		}
	}

	public string Win_Name
	{
		get
		{
			return Language.listId["id6381"];
		}
	}

	public string InThisSectionYouCanViewYourPositionInGlobalRankingsForInfluenceOffenseDefenseAndPlunder
	{
		get
		{
			return Language.listId["id7545"];
		}
	}

	public string PositionOfClanInRankingDependsOnNumberOfInfluencePoints
	{
		get
		{
			return Language.listId["id6386"];
		}
	}

	public string Connected_Win_Name_RankingCategory
	{
		get
		{
			return Language.listId["id7549"];
		}
	}

	public string YourPositionInRankingsForSelectedPeriod
	{
		get
		{
			return Language.listId["id7548"];
		}
	}



	public JSONArray RatingType_Zero
	{
		get
		{
			// A non-null field short-circuits the build, so the same array object is returned to
			// every caller.
			if (_RatingType_Zero != null) return _RatingType_Zero;
			_RatingType_Zero = new JSONArray();
			// Index follows insertion order, so id7693 is element 0 and id7698 is element 5.
			_RatingType_Zero.Add(Language.listId["id7693"]);
			_RatingType_Zero.Add(Language.listId["id7694"]);
			_RatingType_Zero.Add(Language.listId["id7695"]);
			_RatingType_Zero.Add(Language.listId["id7696"]);
			_RatingType_Zero.Add(Language.listId["id7697"]);
			_RatingType_Zero.Add(Language.listId["id7698"]);
			return _RatingType_Zero;
		}
	}

	public JSONArray RatingType
	{
		get
		{
			if (_RatingType != null) return _RatingType;
			// Six entries in ascending key order, the same count as RatingType_Zero.
			_RatingType = new JSONArray();
			_RatingType.Add(Language.listId["id7554"]);
			_RatingType.Add(Language.listId["id7555"]);
			_RatingType.Add(Language.listId["id7556"]);
			_RatingType.Add(Language.listId["id7557"]);
			_RatingType.Add(Language.listId["id7558"]);
			_RatingType.Add(Language.listId["id7559"]);
			return _RatingType;
		}
	}

	public JSONArray Periods
	{
		get
		{
			if (_Periods != null) return _Periods;
			_Periods = new JSONArray();
			// Only four entries, so valid indices are 0 to 3; index 4 falls outside this list.
			_Periods.Add(Language.listId["id7550"]);
			_Periods.Add(Language.listId["id7551"]);
			_Periods.Add(Language.listId["id7552"]);
			_Periods.Add(Language.listId["id7553"]);
			return _Periods;
		}
	}
}
