/// <summary>
/// Supplies three help-dialog labels, each looked up in Language.listId by a fixed key on every
/// read.
/// </summary>
public class XHelp_Dialog
{
	public string Buildings
	{
		get
		{
			return Language.listId["id2844"];
		}
	}

	public string CityOfPlayer
	{
		get
		{
			return Language.listId["id2843"];
		}
	}

	public string Forces
	{
		get
		{
			return Language.listId["id2845"];
		}
	}
}
