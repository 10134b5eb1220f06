/*
 * One prize bracket of a competition: the places from "min" to "max" inclusive share the presents
 * under "prs".
 */
using SimpleJson;
using Data;

public class CompetitionWinnerData : BaseData
{
    public CompetitionWinnerData(JSONNode data) : base(data)
	{
	}

	public int Min
	{
		get
		{
			return GetCachedInt("min");
		}
	}

	public int Max
	{
		get
		{
			return GetCachedInt("max");
		}
	}

	public ArrayData<PresentData> Presents
	{
		get
		{
			return GetCached<ArrayData<PresentData>>("prs");
		}
	}
}
