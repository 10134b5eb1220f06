/// <summary>
/// Each property returns the string stored under its fixed Language.listId key, looked up at every
/// read; Win_Name here reads id2150, a different key from the same-named properties of other
/// classes.
/// </summary>
public class XAlliance_PlayerIn_ChangeName_Screen
{

	public string NameOfClanUpTo20Symbols
	{
		get
		{
			return (string)Language.listId["id2153"];
		}
	}

    public string TagOfClan
	{
		get
		{
			return (string)Language.listId["id2151"];
		}
	}

    public string From3To5Symbols
	{
		get
		{
			return (string)Language.listId["id2373"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2150"];
		}
	}

    public string WithHelpOfItemChangeClanNameYouCanChangeTagAndClanName
	{
		get
		{
			return (string)Language.listId["id2154"];
		}
	}
}
