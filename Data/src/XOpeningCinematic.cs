/// <summary>
/// Provides the opening cinematic's texts by key from Language.listId, reading them afresh on every
/// access. Declaration order and key order differ, and neither matters, since each getter names its
/// key directly.
/// </summary>
public class XOpeningCinematic
{
	public string N1_AboutAStrangerISpeakToYouNotAsAConquerorButAsASavior
	{
		get
		{
			return (string)Language.listId["id6387"];
		}
	}

	public string N0_Scene_Part1
	{
		get
		{
			return (string)Language.listId["id7699"];
		}
	}

	public string N3_SomeTimeLater
	{
		get
		{
			return (string)Language.listId["id6389"];
		}
	}

	public string N0_Scene
	{
		get
		{
			return (string)Language.listId["id7561"];
		}
	}

	public string N0_Scene_Part3
	{
		get
		{
			return (string)Language.listId["id7701"];
		}
	}

	public string N0_Scene_Part2
	{
		get
		{
			return (string)Language.listId["id7700"];
		}
	}

	public string N2_ThankGodsYouHaveGivenUsSalvation
	{
		get
		{
			return (string)Language.listId["id6388"];
		}
	}
}
