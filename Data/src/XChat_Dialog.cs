/*
 * Holds the chat window's labels as read-only properties. Each returns the Language.listId entry
 * for its key on every access, so a change to the loaded table shows up at the next read.
 */
using UnityEngine;

public class XChat_Dialog
{
	public string Tab_All
	{
		get
		{
			return Language.listId["id1077"];
		}
	}

	/// <summary>
	/// Returns only the message text; this class does not check whether the player is in an
	/// alliance.
	/// </summary>
	public string ThisChatIsForAllianceMembersCreateOneOrJoinTheExisting
	{
		get
		{
			return Language.listId["id1078"];
		}
	}

	public string SendReinforcement
	{
		get
		{
			return Language.listId["id2504"];
		}
	}

	public string Alliance
	{
		get
		{
			return Language.listId["id2497"];
		}
	}

	public string SendMessage
	{
		get
		{
			return Language.listId["id2499"];
		}
	}

	public string SendResources
	{
		get
		{
			return Language.listId["id2502"];
		}
	}

	public string Tab_Alliance
	{
		get
		{
			return Language.listId["id1076"];
		}
	}

	public string SendGift
	{
		get
		{
			return Language.listId["id2503"];
		}
	}

	public string Win_Name
	{
		get
		{
			return Language.listId["id1048"];
		}
	}

	public string CopyName
	{
		get
		{
			return Language.listId["id2498"];
		}
	}

	public string ToBlackList
	{
		get
		{
			return Language.listId["id2500"];
		}
	}

	/// <summary>
	/// Read the same way as Win_Name, but from its own key, so the two names can differ.
	/// </summary>
	public string Connected_Win_Name
	{
		get
		{
			return Language.listId["id2496"];
		}
	}

}
