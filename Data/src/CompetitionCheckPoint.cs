/*
 * One competition checkpoint: its id under "pid", a value under "v" and presents under "prs";
 * CompetitionData keys checkpoints by PointId.
 */
using SimpleJson;
using Data;

public class CompetitionCheckPoint : BaseData
{
    public CompetitionCheckPoint(JSONNode data) : base(data)
	{
	}

	public int PointId
	{
		get
		{
			return GetCachedInt("pid");
		}
	}

	public int Value
	{
		get
		{
			return GetCachedInt("v");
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
