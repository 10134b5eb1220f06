/// <summary>
/// Each read-only property returns the Language.listId entry under its fixed key, cast to string
/// and fetched again on every read, so the texts follow the table's current contents.
/// </summary>
public class XRoulette_Dialog
{

	public string TakeIt
	{
		get
		{
			return (string)Language.listId["id2507"];
		}
	}

    public string YouGot
	{
		get
		{
			return (string)Language.listId["id2505"];
		}
	}

    public string SelectAnyCardAndFindOut
	{
		get
		{
			return (string)Language.listId["id1074"];
		}
	}

    public string TryYourLuckClickUseSpendingOneBoneThenChooseAnyOfChipsToFindOutWhatGiftGodsPrepared
	{
		get
		{
			return (string)Language.listId["id2375"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1043"];
		}
	}

    public string DieIsCast
	{
		get
		{
			return (string)Language.listId["id2501"];
		}
	}

    /// <summary>
    /// Reads id2420, a different entry from XCommandCenter_Dialog.PlayerHas (id3315).
    /// </summary>
    public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2420"];
		}
	}

    public string GodsOfLuckSoonWillShowTheirWill
	{
		get
		{
			return (string)Language.listId["id2374"];
		}
	}

    public string YourRewardIsHiddenBehindOneOf12Chips
	{
		get
		{
			return (string)Language.listId["id2506"];
		}
	}
}
