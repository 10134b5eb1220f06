/// <summary>
/// Provides six labels for a power breakdown, from quests and hero through buildings, researches
/// and forces to total power, each read anew from Language.listId by a fixed key whenever accessed.
/// </summary>
public class XStronghold_Statistics_Power_Screen
{
	public string Quests
	{
		get
		{
			return Language.listId["id222"];
		}
	}

	public string Hero
	{
		get
		{
			return Language.listId["id2576"];
		}
	}

	public string Buildings
	{
		get
		{
			return Language.listId["id2575"];
		}
	}

	public string Researches
	{
		get
		{
			return Language.listId["id2573"];
		}
	}

	public string TotalPower
	{
		get
		{
			return Language.listId["id2572"];
		}
	}

	public string Forces
	{
		get
		{
			return Language.listId["id2574"];
		}
	}
}
