/// <summary>
/// Maps each read-only property to a fixed key in the shared Language.listId table and returns that
/// entry cast to string; the class keeps no fields, so every read goes back to the table and
/// reflects what it holds at that moment.
/// </summary>
public class XAcquaintanceWithPlayer_Dialog
{

	public string Icon
	{
		get
		{
			return (string)Language.listId["id2378"];
		}
	}

    public string NameOnFacebook
	{
		get
		{
			return (string)Language.listId["id2379"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2376"];
		}
	}

    public string YouSuccessfullyLoggedInFacebookAndActivatedFacebookConnectOpportunities
	{
		get
		{
			return (string)Language.listId["id2383"];
		}
	}

    public string GetValuablePrizeAndOpportunityToUseYourPhotoInGameWithFacebookConnect
	{
		get
		{
			return (string)Language.listId["id2380"];
		}
	}

    public string PhotoFromFacebook
	{
		get
		{
			return (string)Language.listId["id2382"];
		}
	}

    public string Name
	{
		get
		{
			return (string)Language.listId["id2377"];
		}
	}
}
