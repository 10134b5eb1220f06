/*
 * Base for competition standing entries, holding points from "p" and place from "pl"; subclasses
 * add the user or alliance.
 */
using SimpleJson;
using Data;

public class CompetitionMemberData : BaseData
{
    public CompetitionMemberData(JSONNode data) :base(data)
	{
	}

	public float Points
	{
		get
		{
			return GetCachedInt("p");
		}
	}

	public int Place
	{
		get
		{
			return GetCachedInt("pl");
		}
	}
}
