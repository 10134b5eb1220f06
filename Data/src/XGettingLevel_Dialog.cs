/// <summary>
/// Exposes text for a level-up dialog as read-only properties, each returning the Language.listId
/// entry for a fixed key on every read.
/// </summary>
public class XGettingLevel_Dialog
{
	public string YourHeroGot
	{
		get
		{
			return Language.listId["id2857"];
		}
	}

	public string PointsOfSkills
	{
		get
		{
			return Language.listId["id2859"];
		}
	}

	public string LevelN
	{
		get
		{
			return Language.listId["id1686"];
		}
	}

	public string Reward
	{
		get
		{
			return Language.listId["id1687"];
		}
	}

	public string NewLevel
	{
		get
		{
			return Language.listId["id2858"];
		}
	}
}
