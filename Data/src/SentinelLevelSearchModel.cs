/// <summary>
/// Search element holding a label and a level range StartLevel to EndLevel, fixed at construction.
/// </summary>
public class SentinelLevelSearchModel : SentinelSearchElmentModel
{
	public SentinelLevelSearchModel(string label, int startLevel, int endLevel) : base(label)
	{
		EndLevel = endLevel;
		StartLevel = startLevel;
	}

	public int StartLevel { get; private set; }

	public int EndLevel { get; private set; }
}
