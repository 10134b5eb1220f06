/// <summary>
/// Base search element: a publicly read-only label set once in the constructor.
/// </summary>
public class SentinelSearchElmentModel
{
	public SentinelSearchElmentModel(string label)
	{
		Label = label;
	}

	public string Label { get; private set; }
}
