namespace Braredex.Vikings.Server.API.Dictionary
{
	/// <summary>
	/// Vip is 2 here but 3 in BonusCategory, so a cast between the two shifts meaning.
	/// </summary>
	public enum BoostCategory
	{
		Undefined,
		Boost,
		Vip,
	    Dignity
	}
}
