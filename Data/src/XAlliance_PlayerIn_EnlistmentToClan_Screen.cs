/// <summary>
/// Gives the enlistment screen its texts. Each property looks up its own fixed key in
/// Language.listId whenever it is read and casts the result to string, so an edit to the table
/// shows at the next read.
/// </summary>
public class XAlliance_PlayerIn_EnlistmentToClan_Screen
{
	public string OpenedEnlistment
	{
		get
		{
			return (string)Language.listId["id2141"];
		}
	}

	public string WithOpenEnlistmentPlayersWhoAppliedToJoinClanWillBeAcceptedAutomatically
	{
		get
		{
			return (string)Language.listId["id2139"];
		}
	}

	public string ClosedEnlistment
	{
		get
		{
			return (string)Language.listId["id2140"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2137"];
		}
	}

	public string DoYouWantToChangeEnlistmentRules
	{
		get
		{
			return (string)Language.listId["id2138"];
		}
	}
}
