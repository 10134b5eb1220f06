/// <summary>
/// Gathers the mail screen's labels, report headings and clan notices as string properties over
/// Language.listId. Nothing is cached: every read performs a new lookup, so the text follows
/// whatever the dictionary holds at that moment. The properties are independent of each other and
/// need no call order.
/// </summary>
public class XMail_Dialog
{
	/// <summary>
	/// Keys are not in property order; the key string alone decides the text, so reordering these
	/// properties changes nothing.
	/// </summary>
	public string ShowMoreDetailed
	{
		get
		{
			return Language.listId["id3407"];
		}
	}

	/// <summary>
	/// SuccessfulAttack and UnsuccessfulAttack read the adjacent keys id2232 and id2233, and the
	/// espionage pair reads id2234 and id2235 in the same way.
	/// </summary>
	public string SuccessfulAttack
	{
		get
		{
			return Language.listId["id2232"];
		}
	}

	public string ShowFullList
	{
		get
		{
			return Language.listId["id5688"];
		}
	}

	/// <summary>
	/// Town (id2253) and City (id2248) are separate keys, so each can carry its own wording.
	/// </summary>
	public string Town
	{
		get
		{
			return Language.listId["id2253"];
		}
	}

	public string PlayerLeftClan
	{
		get
		{
			return Language.listId["id2272"];
		}
	}

	public string UnsuccessfulDefense
	{
		get
		{
			return Language.listId["id2237"];
		}
	}

	/// <summary>
	/// Reinforcement reports span id2239 to id2247, with the espionage keys id2244 and id2245 in
	/// between.
	/// </summary>
	public string YourReinforcementsWithdrawn
	{
		get
		{
			return Language.listId["id2240"];
		}
	}

	public string YouExposedEspionage
	{
		get
		{
			return Language.listId["id2244"];
		}
	}

	public string ChosenNewLeaderOfClan
	{
		get
		{
			return Language.listId["id2275"];
		}
	}

	public string SuccessfulCollectionOfResources
	{
		get
		{
			return Language.listId["id2238"];
		}
	}

	public string PlayerJoinedClan
	{
		get
		{
			return Language.listId["id2273"];
		}
	}

	public string YouHaveBeenLeftByReinforcements
	{
		get
		{
			return Language.listId["id2246"];
		}
	}

	public string NoLetters
	{
		get
		{
			return Language.listId["id2915"];
		}
	}

	public string LoadingMessages
	{
		get
		{
			return Language.listId["id2848"];
		}
	}

	public string Win_Name
	{
		get
		{
			return Language.listId["id2224"];
		}
	}

	public string SystemMessage
	{
		get
		{
			return Language.listId["id2315"];
		}
	}

	public string ReinforcementsDefeated
	{
		get
		{
			return Language.listId["id2243"];
		}
	}

	public string YouReceivedGift
	{
		get
		{
			return Language.listId["id2314"];
		}
	}

	/// <summary>
	/// The onslaught pair reads id6296 and id6297, unlike the id22xx keys that most properties here
	/// use.
	/// </summary>
	public string SuccessfulOnslaught
	{
		get
		{
			return Language.listId["id6296"];
		}
	}

	public string UnsuccessfulAttack
	{
		get
		{
			return Language.listId["id2233"];
		}
	}

	public string EnemySuccessfullyConductedEspionage
	{
		get
		{
			return Language.listId["id2245"];
		}
	}

	public string UnsuccessfulEspionage
	{
		get
		{
			return Language.listId["id2235"];
		}
	}

	/// <summary>
	/// The four Tab_ properties read id2225 to id2228, which in key order are Dialogs, Reports,
	/// Contacts and System.
	/// </summary>
	public string Tab_Reports
	{
		get
		{
			return Language.listId["id2226"];
		}
	}

	public string UnsuccessfulOnslaught
	{
		get
		{
			return Language.listId["id6297"];
		}
	}

	public string InvitationAccepted
	{
		get
		{
			return Language.listId["id2278"];
		}
	}

	public string ResourcesReceived
	{
		get
		{
			return Language.listId["id2320"];
		}
	}

	public string City
	{
		get
		{
			return Language.listId["id2248"];
		}
	}

	public string MessageToAllClanParticipants
	{
		get
		{
			return Language.listId["id2279"];
		}
	}

	public string YourPositionInClanChanged
	{
		get
		{
			return Language.listId["id2276"];
		}
	}

	public string InvitationBeenDenied
	{
		get
		{
			return Language.listId["id2277"];
		}
	}

	public string Location
	{
		get
		{
			return Language.listId["id2249"];
		}
	}

	public string SuccessfulDefense
	{
		get
		{
			return Language.listId["id2236"];
		}
	}

	public string SuccessfulEspionage
	{
		get
		{
			return Language.listId["id2234"];
		}
	}

	public string Tab_Contacts
	{
		get
		{
			return Language.listId["id2227"];
		}
	}

	public string InvitationToClan
	{
		get
		{
			return Language.listId["id2269"];
		}
	}

	public string ArrivedReinforcements
	{
		get
		{
			return Language.listId["id2239"];
		}
	}

	public string Tab_Dialogs
	{
		get
		{
			return Language.listId["id2225"];
		}
	}

	public string Alliance
	{
		get
		{
			return Language.listId["id2252"];
		}
	}

	/// <summary>
	/// This Name is a single string, unlike the JSON array called Name in XLocations.
	/// </summary>
	public string Name
	{
		get
		{
			return Language.listId["id2251"];
		}
	}

	public string YouLeftClan
	{
		get
		{
			return Language.listId["id2271"];
		}
	}

	public string ReinforcementTookOver
	{
		get
		{
			return Language.listId["id2247"];
		}
	}

	public string Tab_System
	{
		get
		{
			return Language.listId["id2228"];
		}
	}

	public string YourReinforcementsArrived
	{
		get
		{
			return Language.listId["id2241"];
		}
	}

	public string YourRequestBeenDenied
	{
		get
		{
			return Language.listId["id2270"];
		}
	}

	public string CommentToContact
	{
		get
		{
			return Language.listId["id2255"];
		}
	}

	public string SavedContact
	{
		get
		{
			return Language.listId["id2250"];
		}
	}
}
