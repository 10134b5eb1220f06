/// <summary>
/// Supplies the VIP dialog's texts, from status and level captions to the purchase window title.
/// Each property looks up a fixed key in Language.listId on every read and casts the value to
/// string, with nothing cached.
/// </summary>
public class XVip_Dialog
{
	public string BuyVip
	{
		get
		{
			return (string)Language.listId["id2948"];
		}
	}

	public string ReachedMaxLevelOfVip
	{
		get
		{
			return (string)Language.listId["id2936"];
		}
	}

	/// <summary>
	/// The inactive and active status texts have separate keys, id2932 and id2933. Choosing between
	/// them is left to the caller, since this class holds no VIP state.
	/// </summary>
	public string VipStatusIsInactive
	{
		get
		{
			return (string)Language.listId["id2932"];
		}
	}

	public string Active
	{
		get
		{
			return (string)Language.listId["id3418"];
		}
	}

	public string Inactive
	{
		get
		{
			return (string)Language.listId["id3419"];
		}
	}

	public string VipStatus
	{
		get
		{
			return (string)Language.listId["id3420"];
		}
	}

	/// <summary>
	/// The raw text is returned; no level number is inserted here.
	/// </summary>
	public string BonusesOfNLevel
	{
		get
		{
			return (string)Language.listId["id2938"];
		}
	}

	public string YouNeedVipPointsToGetNextLevel
	{
		get
		{
			return (string)Language.listId["id2930"];
		}
	}

	public string UseAdvantagesOfVipStatusByActivatingItWithVipPointsEachNextLevelOfVipStatusGivesNewBonuses
	{
		get
		{
			return (string)Language.listId["id2935"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2931"];
		}
	}

	public string CurrentVipLevel
	{
		get
		{
			return (string)Language.listId["id2937"];
		}
	}

	public string VipStatusIsActive
	{
		get
		{
			return (string)Language.listId["id2933"];
		}
	}

	public string Connected_Win_Name_PurchaseVipPoints
	{
		get
		{
			return (string)Language.listId["id6089"];
		}
	}

	public string VipLevels
	{
		get
		{
			return (string)Language.listId["id2934"];
		}
	}
}
