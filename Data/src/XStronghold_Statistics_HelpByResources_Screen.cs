/// <summary>
/// Provides the labels of the stronghold statistics screen for resource help: the five resource
/// names, sent and received totals, and ratio captions. Each getter does one lookup in
/// Language.listId per read and casts the result to string, and the class holds no state.
/// </summary>
public class XStronghold_Statistics_HelpByResources_Screen
{
	/// <summary>
	/// Resource names use keys id2567 to id2571, in the order food, wood, stone, silver and metal.
	/// </summary>
	public string Metal
	{
		get
		{
			return (string)Language.listId["id2571"];
		}
	}

	public string ReceivedResourcesFromAllies
	{
		get
		{
			return (string)Language.listId["id2838"];
		}
	}

	public string Stone
	{
		get
		{
			return (string)Language.listId["id2569"];
		}
	}

	public string SentToOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2565"];
		}
	}

	public string ReceivedResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2883"];
		}
	}

	public string Silver
	{
		get
		{
			return (string)Language.listId["id2570"];
		}
	}

	public string ReceivedFromOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2566"];
		}
	}

	public string SentResourcesToAllies
	{
		get
		{
			return (string)Language.listId["id2837"];
		}
	}

	public string Wood
	{
		get
		{
			return (string)Language.listId["id2568"];
		}
	}

	public string Food
	{
		get
		{
			return (string)Language.listId["id2567"];
		}
	}

	/// <summary>
	/// Only the caption is returned; this class computes no ratio.
	/// </summary>
	public string RatioOfRequestedProvidedHelp
	{
		get
		{
			return (string)Language.listId["id2836"];
		}
	}

	public string RequestedHelpOfClan
	{
		get
		{
			return (string)Language.listId["id2834"];
		}
	}

	public string SentResourseAsHelp
	{
		get
		{
			return (string)Language.listId["id2882"];
		}
	}

	public string ProvidedHelpToClan
	{
		get
		{
			return (string)Language.listId["id2835"];
		}
	}

	public string RatioOfSentReceivedResources
	{
		get
		{
			return (string)Language.listId["id2839"];
		}
	}
}
