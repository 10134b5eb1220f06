/// <summary>
/// Provides the store dialog's window title and unmet-requirement text, each fetched from
/// Language.listId on every read.
/// </summary>
public class XBuildings_Store_Dialog
{
	public string WindowName
	{
		get
		{
			return (string)Language.listId["id872"];
		}
	}

	public string RequirementNotComplete
	{
		get
		{
			return (string)Language.listId["id873"];
		}
	}
}
