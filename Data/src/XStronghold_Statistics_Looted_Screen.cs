/// <summary>
/// Exposes resource-statistics texts as read-only string properties, each looked up by a fixed key
/// in the shared Language.listId table at every read; no field stores any text.
/// </summary>
public class XStronghold_Statistics_Looted_Screen
{

	public string ProducedInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2892"];
		}
	}

    /// <summary>
    /// The five resource names read id2877 to id2881 in the order Stone, Wood, Food, Metal, Silver,
    /// not the order declared here.
    /// </summary>
    public string Silver
	{
		get
		{
			return (string)Language.listId["id2881"];
		}
	}

    public string ProducedInCity
	{
		get
		{
			return (string)Language.listId["id2885"];
		}
	}

    public string ProducedInPlayersCity
	{
		get
		{
			return (string)Language.listId["id2891"];
		}
	}

    public string Stone
	{
		get
		{
			return (string)Language.listId["id2877"];
		}
	}

    public string StolenFromPlayersCity
	{
		get
		{
			return (string)Language.listId["id2894"];
		}
	}

    public string Food
	{
		get
		{
			return (string)Language.listId["id2879"];
		}
	}

    public string StolenResourcesFromOtherCities
	{
		get
		{
			return (string)Language.listId["id2887"];
		}
	}

    /// <summary>
    /// ProducedResources and SpentResources use id2556 and id2560, outside the id2877 to id2896
    /// range of the rest; Win_Name uses id2912.
    /// </summary>
    public string ProducedResources
	{
		get
		{
			return (string)Language.listId["id2556"];
		}
	}

    public string SpentTimeOnProduction
	{
		get
		{
			return (string)Language.listId["id2896"];
		}
	}

    public string Spent
	{
		get
		{
			return (string)Language.listId["id2890"];
		}
	}

    public string Wood
	{
		get
		{
			return (string)Language.listId["id2878"];
		}
	}

    public string Metal
	{
		get
		{
			return (string)Language.listId["id2880"];
		}
	}

    public string TotalTimeSpentOnProductionInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2895"];
		}
	}

    public string ProducedResourceInResourceLocations
	{
		get
		{
			return (string)Language.listId["id2886"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2912"];
		}
	}

    public string StolenResourcesFromMyCity
	{
		get
		{
			return (string)Language.listId["id2888"];
		}
	}

    /// <summary>
    /// Produced and Spent are short labels under id2889 and id2890, separate entries from the
    /// longer ProducedResources and SpentResources texts.
    /// </summary>
    public string Produced
	{
		get
		{
			return (string)Language.listId["id2889"];
		}
	}

    public string StolenFromCitiesOfOtherPlayers
	{
		get
		{
			return (string)Language.listId["id2893"];
		}
	}

    public string SpentResources
	{
		get
		{
			return (string)Language.listId["id2560"];
		}
	}
}
