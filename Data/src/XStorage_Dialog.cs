/// <summary>
/// Exposes the storage dialog's labels, tab titles and hint text as read-only string properties.
/// Each getter looks up its key in Language.listId on every read and casts the result to string.
/// The class keeps no state, so its text follows whatever listId holds when called.
/// </summary>
public class XStorage_Dialog
{
	public string ForcesInStorage
	{
		get
		{
			return (string)Language.listId["id1168"];
		}
	}

	public string Storage
	{
		get
		{
			return (string)Language.listId["id1178"];
		}
	}

	public string Tab_Storage
	{
		get
		{
			return (string)Language.listId["id1166"];
		}
	}

	public string NotEnoughPlace
	{
		get
		{
			return (string)Language.listId["id1180"];
		}
	}

	public string ForcesInTheCity
	{
		get
		{
			return (string)Language.listId["id1167"];
		}
	}

	public string ReturnAll
	{
		get
		{
			return (string)Language.listId["id1175"];
		}
	}

	public string ChooseUnitTypeAndAmountToTransferOrJustDragIt
	{
		get
		{
			return (string)Language.listId["id1176"];
		}
	}

	public string HideInStorage
	{
		get
		{
			return (string)Language.listId["id1177"];
		}
	}

	public string StorageCapacity
	{
		get
		{
			return (string)Language.listId["id1169"];
		}
	}

	public string Tab_Info
	{
		get
		{
			return (string)Language.listId["id1165"];
		}
	}

	public XStorage_Dialog()
	{
	}
}
