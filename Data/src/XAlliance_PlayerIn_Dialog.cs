/*
 * Supplies the text for a clan dialog. Each string property looks up its fixed key in
 * Language.listId on every read, so it always reflects whatever table is loaded at that moment.
 * The two JSONArray properties work differently: each builds a six-entry list on its first read
 * and caches it in a private field. Later reads return that same instance even if Language.listId
 * has changed since. Every caller of one instance therefore shares the cached arrays, including
 * any changes a caller makes to them.
 */
using SimpleJson;
using UnityEngine;

public class XAlliance_PlayerIn_Dialog
{


	/// <summary>
	/// Like every string property here, this stores nothing, and each read performs a new lookup.
	/// </summary>
	public string Participants
	{
		get
		{
			return Language.listId["id2072"];
		}
	}

	public string ShowMoreClans
	{
		get
		{
			return Language.listId["id640"];
		}
	}

	public string MenuOfClan
	{
		get
		{
			return Language.listId["id2073"];
		}
	}

	public string QuitClan
	{
		get
		{
			return Language.listId["id2079"];
		}
	}

	public string LeaderOfClan
	{
		get
		{
			return Language.listId["id2070"];
		}
	}

	public string Statistics
	{
		get
		{
			return Language.listId["id2075"];
		}
	}

	public string Tab_ClanMembers
	{
		get
		{
			return Language.listId["id2067"];
		}
	}

	public string ApplicationsForMembership
	{
		get
		{
			return Language.listId["id2130"];
		}
	}

	public string MessageToAllClanParticipants
	{
		get
		{
			return Language.listId["id2078"];
		}
	}

	public string BattlesOfClanParticipants
	{
		get
		{
			return Language.listId["id2076"];
		}
	}

	public string DisbandClan
	{
		get
		{
			return Language.listId["id2136"];
		}
	}

	public string SentInvitations
	{
		get
		{
			return Language.listId["id2131"];
		}
	}

	public string Tab_ListOfClans
	{
		get
		{
			return Language.listId["id2069"];
		}
	}

	public string Tab_Management
	{
		get
		{
			return Language.listId["id2068"];
		}
	}

	/// <summary>
	/// Only the display text is returned; no message length is measured or enforced by this
	/// property.
	/// </summary>
	public string MaxMessageSize120characters
	{
		get
		{
			return Language.listId["id2085"];
		}
	}

	public string Power
	{
		get
		{
			return Language.listId["id2071"];
		}
	}

	/// <summary>
	/// As with the property above, the figure in the name is not checked anywhere in this class.
	/// </summary>
	public string MaxLengthOfMessage150Symbols
	{
		get
		{
			return Language.listId["id2920"];
		}
	}

	public string EditClanEmblem
	{
		get
		{
			return Language.listId["id2157"];
		}
	}

	public string WithHelpOfItemChangeClanEmblemYouCanChangeYourClanEmblem
	{
		get
		{
			return Language.listId["id2158"];
		}
	}

	public string NoApplications
	{
		get
		{
			return Language.listId["id2851"];
		}
	}

	public string TransferPower
	{
		get
		{
			return Language.listId["id2135"];
		}
	}

	public string ChangeDescription
	{
		get
		{
			return Language.listId["id2134"];
		}
	}



	public string YouHaveToEnterAtLeast2Symbols
	{
		get
		{
			return Language.listId["id2867"];
		}
	}

	public string HelpOfClanParticipants
	{
		get
		{
			return Language.listId["id2077"];
		}
	}

	public string WriteMessage
	{
		get
		{
			return Language.listId["id2084"];
		}
	}

	public string WallOfClan
	{
		get
		{
			return Language.listId["id2081"];
		}
	}

	public string ChangeEmblem
	{
		get
		{
			return Language.listId["id2133"];
		}
	}

	public string WallWithPosts
	{
		get
		{
			return Language.listId["id2074"];
		}
	}

	public string ChangeName
	{
		get
		{
			return Language.listId["id2132"];
		}
	}

	public string Tab_MyClan
	{
		get
		{
			return Language.listId["id2066"];
		}
	}

	public string EnlistmentToClan
	{
		get
		{
			return Language.listId["id2129"];
		}
	}

	/// <summary>
	/// Cache for Positions_Plural; it stays null until the getter first runs and is never cleared
	/// afterwards.
	/// </summary>
	JSONArray _Positions_Plural;
	
	public JSONArray Positions_Plural
	{
		get
		{
			// A non-null field means the list was already built, so the six lookups below are
			// skipped and the same array is handed back.
			if (_Positions_Plural != null) return _Positions_Plural;
			_Positions_Plural = new JSONArray();
			// Insertion order fixes each element's index: this key becomes element 0, the next
			// element 1, and so on through element 5 for the last one.
			_Positions_Plural.Add(Language.listId["id6078"]);
			_Positions_Plural.Add(Language.listId["id6079"]);
			_Positions_Plural.Add(Language.listId["id6110"]);
			_Positions_Plural.Add(Language.listId["id6111"]);
			_Positions_Plural.Add(Language.listId["id6112"]);
			_Positions_Plural.Add(Language.listId["id6113"]);
			return _Positions_Plural;
		}
	}
	/// <summary>
	/// Cache for Positions, filled on first read in the same way as _Positions_Plural.
	/// </summary>
	JSONArray _Positions;

	public JSONArray Positions
	{
		get
		{
			if (_Positions != null) return _Positions;
			// Also six entries, so any index valid for Positions_Plural (0 to 5) is valid here
			// too.
			_Positions = new JSONArray();
			_Positions.Add(Language.listId["id2123"]);
			_Positions.Add(Language.listId["id2124"]);
			_Positions.Add(Language.listId["id2125"]);
			_Positions.Add(Language.listId["id2126"]);
			_Positions.Add(Language.listId["id2127"]);
			_Positions.Add(Language.listId["id2128"]);
			return _Positions;
		}
	}

}
