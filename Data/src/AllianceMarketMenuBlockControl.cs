/// <summary>
/// A menu block with a fixed 740x87 size. It always passes the market main menu block prefab to the
/// base, whatever prefab argument is given.
/// </summary>
public class AllianceMarketMenuBlockControl : AllianceMenuBlockControl
{
	public override Point PreferableSize
	{
		get
		{
			return new Point(740, 87, 0);
		}
	}

	public AllianceMarketMenuBlockControl(int menuListType, int count = 0, string prefab = "AlliancePanel/AllianceMenuBlockControl")
		: base(menuListType, count, "AlliancePanel/AllianceMarket/AllianceMarketMainMenuBlockControl")
	{
	}
}
