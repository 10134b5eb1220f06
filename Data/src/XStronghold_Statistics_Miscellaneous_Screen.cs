/// <summary>
/// Supplies six text labels for a statistics screen as string properties. Each getter fetches its
/// key from Language.listId on every read and casts it to string, and the class holds no fields.
/// </summary>
public class XStronghold_Statistics_Miscellaneous_Screen
{
	public string TimeInGame
	{
		get
		{
			return (string)Language.listId["id2899"];
		}
	}

	public string SuccessfulAttacksOnOtherCities
	{
		get
		{
			return (string)Language.listId["id2901"];
		}
	}

	public string ImprovementsOfConstructedBuildings
	{
		get
		{
			return (string)Language.listId["id2904"];
		}
	}

	public string ImprovementsOfLearnedResearches
	{
		get
		{
			return (string)Language.listId["id2903"];
		}
	}

	public string MaxPower
	{
		get
		{
			return (string)Language.listId["id2900"];
		}
	}

	public string UnsuccessfulDefencesOfYourCity
	{
		get
		{
			return (string)Language.listId["id2902"];
		}
	}

	public XStronghold_Statistics_Miscellaneous_Screen()
	{
	}
}
