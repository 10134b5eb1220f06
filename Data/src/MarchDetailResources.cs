/// <summary>
/// Resource list for a march's cargo. It returns null for a missing march or one heading Back.
/// Otherwise it copies each type-count pair from the foreign march's or own march's resources into
/// new ResourceData entries, and it does this again on every read of Resources.
/// </summary>
public class MarchDetailResources : ResourcesListBaseBlock
{
	private readonly Data.MarchBaseData _march;

	public MarchDetailResources(Data.MarchBaseData march)
		: base(null)
	{
		_march = march;
	}

	protected override System.Collections.Generic.List<ResourceData> Resources
	{
		get
		{
			Data.MarchBaseData current = _march;
			if (current == null || current.Direction == Braredex.Vikings.Server.API.MarchDirection.Back)
			{
				return null;
			}

			var result = new System.Collections.Generic.List<ResourceData>();

			if (_march is Data.ForeignMarchData)
			{
				Data.ForeignMarchData data = _march as Data.ForeignMarchData;
				foreach (var item in data.ResourcesData.Resources)
				{
					result.Add(new ResourceData { Type = item.Key, Count = item.Value });
				}
			}
			else
			{
				Data.MarchData data = _march as Data.MarchData;
				foreach (var item in data.Resources.Resources)
				{
					result.Add(new ResourceData { Type = item.Key, Count = item.Value });
				}
			}

			return result;
		}
	}
}
