/// <summary>
/// Returns five rating-statistics labels, for power, destroyed forces, kill-to-loss ratio, attacked
/// cities and collected resources, each fetched from Language.listId by a fixed key on every read.
/// </summary>
public class XStronghold_Statistics_Rating_Screen
{
	public string Power
	{
		get
		{
			return Language.listId["id2905"];
		}
	}

	public string SuccessfullyAttackedCities
	{
		get
		{
			return Language.listId["id2908"];
		}
	}

	public string DestroyedForces
	{
		get
		{
			return Language.listId["id2906"];
		}
	}

	public string RatioOfKillsLossesOfWarriors
	{
		get
		{
			return Language.listId["id2907"];
		}
	}

	public string CollectedResources
	{
		get
		{
			return Language.listId["id2909"];
		}
	}
}
