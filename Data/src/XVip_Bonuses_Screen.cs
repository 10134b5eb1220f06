/*
 * Supplies the text for a VIP bonus screen. The string properties look up Language.listId on every
 * read, while BonusList is built once and then cached. The list holds 31 entries: a run of 28
 * consecutive keys followed by three more from other ranges. Because it is cached, BonusList keeps
 * the language in force at its first read.
 */
using SimpleJson;
using UnityEngine;

public class XVip_Bonuses_Screen
{
	public string Level
	{
		get
		{
			return Language.listId["id2944"];
		}
	}

	public string Win_Name
	{
		get
		{
			return Language.listId["id2943"];
		}
	}

	public string CurrentLevel
	{
		get
		{
			return Language.listId["id2947"];
		}
	}

	public string Activated
	{
		get
		{
			return Language.listId["id2945"];
		}
	}

	public string NotEnoughVipPoints
	{
		get
		{
			return Language.listId["id2946"];
		}
	}
	/// <summary>
	/// Cache for BonusList; it stays null until the first read and then holds the same array for
	/// the life of the instance.
	/// </summary>
	JSONArray _BonusList;


	public JSONArray BonusList
	{
		get
		{
			if (_BonusList != null) return _BonusList;
			_BonusList = new JSONArray();
			// Index follows insertion order, so id3421 is element 0 and id3448, the end of the
			// run, is element 27.
			_BonusList.Add(Language.listId["id3421"]);
			_BonusList.Add(Language.listId["id3422"]);
			_BonusList.Add(Language.listId["id3423"]);
			_BonusList.Add(Language.listId["id3424"]);
			_BonusList.Add(Language.listId["id3425"]);
			_BonusList.Add(Language.listId["id3426"]);
			_BonusList.Add(Language.listId["id3427"]);
			_BonusList.Add(Language.listId["id3428"]);
			_BonusList.Add(Language.listId["id3429"]);
			_BonusList.Add(Language.listId["id3430"]);
			_BonusList.Add(Language.listId["id3431"]);
			_BonusList.Add(Language.listId["id3432"]);
			_BonusList.Add(Language.listId["id3433"]);
			_BonusList.Add(Language.listId["id3434"]);
			_BonusList.Add(Language.listId["id3435"]);
			_BonusList.Add(Language.listId["id3436"]);
			_BonusList.Add(Language.listId["id3437"]);
			_BonusList.Add(Language.listId["id3438"]);
			_BonusList.Add(Language.listId["id3439"]);
			_BonusList.Add(Language.listId["id3440"]);
			_BonusList.Add(Language.listId["id3441"]);
			_BonusList.Add(Language.listId["id3442"]);
			_BonusList.Add(Language.listId["id3443"]);
			_BonusList.Add(Language.listId["id3444"]);
			_BonusList.Add(Language.listId["id3445"]);
			_BonusList.Add(Language.listId["id3446"]);
			_BonusList.Add(Language.listId["id3447"]);
			_BonusList.Add(Language.listId["id3448"]);
			// These last three keys lie outside the run above but are appended after it, at
			// indices 28, 29 and 30.
			_BonusList.Add(Language.listId["id657"]);
			_BonusList.Add(Language.listId["id658"]);
			_BonusList.Add(Language.listId["id1710"]);
			return _BonusList;
		}
	}
}
