/// <summary>
/// Supplies four labels for the membership-applications screen. Each getter looks up its fixed key
/// in Language.listId on every read, so nothing is cached.
/// </summary>
public class XAlliance_PlayerIn_ApplicationsForMembership_Screen
{
	public string Coordinates
	{
		get
		{
			return (string)Language.listId["id2146"];
		}
	}

	public string Sent
	{
		get
		{
			return (string)Language.listId["id2147"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2142"];
		}
	}

	public string Power
	{
		get
		{
			return (string)Language.listId["id2145"];
		}
	}
}
