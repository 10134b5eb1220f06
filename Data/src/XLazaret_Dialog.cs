/// <summary>
/// Each property returns the string stored under a fixed Language.listId key, read anew on every
/// call; Tab_Info here uses id2257, not the keys of the other Tab_Info properties.
/// </summary>
public class XLazaret_Dialog
{

	public string Tab_Recovery
	{
		get
		{
			return (string)Language.listId["id2258"];
		}
	}

    public string RecoveringWarriors
	{
		get
		{
			return (string)Language.listId["id2266"];
		}
	}

    public string CostOfRecovery
	{
		get
		{
			return (string)Language.listId["id2265"];
		}
	}

    public string JarlYouDontHaveWoundedWarriors
	{
		get
		{
			return (string)Language.listId["id2268"];
		}
	}

    public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id2257"];
		}
	}
}
