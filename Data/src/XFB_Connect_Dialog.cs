/*
 * Each read-only property returns the string under one fixed key in the shared Language.listId
 * table, looked up again on every read with nothing cached.
 */
using SimpleJson;

public class XFB_Connect_Dialog
{


	/// <summary>
	/// SuccessfulActivateFBConnect and PlayerRewardText read id6342 and id6343, apart from the
	/// id1713 to id1719 run used by the other properties.
	/// </summary>
	public string SuccessfulActivateFBConnect
	{
		get
		{
			return (string)Language.listId["id6342"];
		}
	}

    public string LinkYourGameProfileToFacebookConnectServiceAndYouWillBeAbleToControlItFromAnyDeviceWithoutLosingPreviouslyAchievedProgress
	{
		get
		{
			return (string)Language.listId["id1715"];
		}
	}

    public string ForLinkingToFacebookConnectYouWillGetSpecialReward
	{
		get
		{
			return (string)Language.listId["id1716"];
		}
	}

    public string Win_Name
	{
		get
		{
			return (string)Language.listId["id1713"];
		}
	}

    public string ServiceLinked
	{
		get
		{
			return (string)Language.listId["id1718"];
		}
	}

    public string NotLinked
	{
		get
		{
			return (string)Language.listId["id1714"];
		}
	}

    public string PlayerRewardText
	{
		get
		{
			return (string)Language.listId["id6343"];
		}
	}

    public string ActivatedFollowingFacebookAccount
	{
		get
		{
			return (string)Language.listId["id1719"];
		}
	}
}
