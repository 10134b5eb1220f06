/// <summary>
/// Returns the two labels of the hero-experience purchase screen, looked up in Language.listId on
/// each read.
/// </summary>
public class XPalaceWarrior_BuyHeroExperience_Screen
{
	public string PlayerHas
	{
		get
		{
			return (string)Language.listId["id2646"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2645"];
		}
	}
}
