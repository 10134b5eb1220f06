/// <summary>
/// Search element carrying a label plus a numeric Id, both fixed at construction.
/// </summary>
public class SentinelBuildingSearchModel : SentinelSearchElmentModel
{
	public SentinelBuildingSearchModel(string label, int id) : base(label)
	{
		Id = id;
	}

	public int Id { get; private set; }
}
