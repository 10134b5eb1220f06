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
	    Dignity,
	    // Names the client uses, added after the existing values: an alias shares the value of
	    // the member it names, a new name takes a value after the highest existing one.
	    Event = 4,
	    Premium = Vip,
	}
}
