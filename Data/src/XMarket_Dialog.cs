/*
 * Supplies the labels and messages for a market dialog as read-only properties. Each property
 * returns the Language.listId entry for a fixed key on every access, and nothing is cached.
 * Holding an instance therefore never pins an older language.
 */
using UnityEngine;

public class XMarket_Dialog
{
	public string TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting
	{
		get
		{
			return Language.listId["id2401"];
		}
	}

	/// <summary>
	/// The number in the name takes part in no calculation here; the property only returns the
	/// looked-up text.
	/// </summary>
	public string Tax30
	{
		get
		{
			return Language.listId["id1191"];
		}
	}

	public string Tab_ResoursesHelp
	{
		get
		{
			return Language.listId["id1184"];
		}
	}

	public string ToSend
	{
		get
		{
			return Language.listId["id1192"];
		}
	}

	public string ImproveMarketToSendMoreResources
	{
		get
		{
			return Language.listId["id1193"];
		}
	}

	public string TotalSelected
	{
		get
		{
			return Language.listId["id1190"];
		}
	}

	public string Player
	{
		get
		{
			return Language.listId["id2402"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return Language.listId["id1183"];
		}
	}

	/// <summary>
	/// Returns message text only; this class keeps no count of caravans.
	/// </summary>
	public string ReachedMaxNumberOfTradingCaravansSentAtTheSameTime
	{
		get
		{
			return Language.listId["id2816"];
		}
	}

	public string HelpClanParticipants
	{
		get
		{
			return Language.listId["id2400"];
		}
	}


	public string ForChosenCriteriaNotFoundAnyClanMember
	{
		get
		{
			return Language.listId["id2917"];
		}
	}

	public string MarchTime
	{
		get
		{
			return Language.listId["id1189"];
		}
	}

	public string YouSendResourcesToPlayer
	{
		get
		{
			return Language.listId["id1188"];
		}
	}
}
