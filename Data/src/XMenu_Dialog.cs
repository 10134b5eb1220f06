/*
 * Supplies text strings for a set of menu entries, each property indexing the shared
 * Language.listId table with a fixed key and casting the result to string on every read.
 */
using UnityEngine;
using SimpleJson;
/// <summary>
/// Keeps no fields at all, so any instance returns the same text as any other, and creating one
/// costs nothing beyond the allocation.
/// </summary>
public class XMenu_Dialog {

	#region Post_id967
	//Settings
	public string Settings{
		// No caching: each read is a fresh table lookup, so text read after the table's entries
		// change comes out updated without recreating this object.
		get{ return (string)Language.listId[@"id967"];}
	}
	#endregion

	#region Post_id972
	//Navigation
	public string Navigation{
		get{ return (string)Language.listId[@"id972"];}
	}
	#endregion

	#region Post_id2414
	//Help
	public string Help{
		// Keys in this class are not contiguous: most fall between id964 and id1042, but Help and
		// AboutGame read id2414 and id2413, far outside that run.
		get{ return (string)Language.listId[@"id2414"];}
	}
	#endregion

	#region Post_id1038
	//FB panel connection
	public string FBConnect{
		get{ return (string)Language.listId[@"id1038"];}
	}
	#endregion

	#region Post_id1042
	//Quest search
	public string Search{
		get{ return (string)Language.listId[@"id1042"];}
	}
	#endregion

	#region Post_id969
	//Research
	public string Research{
		get{ return (string)Language.listId[@"id969"];}
	}
	#endregion

	#region Post_id2413
	//About the game
	public string AboutGame{
		get{ return (string)Language.listId[@"id2413"];}
	}
	#endregion

	#region Post_id1040
	//Player profile
	public string PlayerProfile{
		get{ return (string)Language.listId[@"id1040"];}
	}
	#endregion

	#region Post_id964
	//Crafting
	public string Craft{
		get{ return (string)Language.listId[@"id964"];}
	}
	#endregion

	#region Post_id965
	//News
	public string News{
		get{ return (string)Language.listId[@"id965"];}
	}
	#endregion

	#region Post_id1036
	//Tasks
	public string Tasks{
		get{ return (string)Language.listId[@"id1036"];}
	}
	#endregion

	#region Post_id975
	//Change user name
	public string ChangePlayerName{
		get{ return (string)Language.listId[@"id975"];}
	}
	#endregion

	#region Post_id974
	//Favourites
	public string Bookmarks{
		get{ return (string)Language.listId[@"id974"];}
	}
	#endregion

	#region Post_id976
	//FAQ
	public string FAQ{
		get{ return (string)Language.listId[@"id976"];}
	}
	#endregion

	#region Post_id1037
	//Black list
	public string Blacklist{
		get{ return (string)Language.listId[@"id1037"];}
	}
	#endregion

	#region Post_id973
	//Change city name
	public string ChangeTownName{
		get{ return (string)Language.listId[@"id973"];}
	}
	#endregion

	#region Post_id966
	//Fate wheel
	public string Roulette{
		get{ return (string)Language.listId[@"id966"];}
	}
	#endregion

	#region Post_id1039
	//Evaluate the Game
	public string RateTheGame{
		get{ return (string)Language.listId[@"id1039"];}
	}
	#endregion

	#region Post_id1041
	//Hero
	public string Hero{
		get{ return (string)Language.listId[@"id1041"];}
	}
	#endregion

	#region Post_id971
	//Ranking
	public string Rating{
		get{ return (string)Language.listId[@"id971"];}
	}
	#endregion

	#region Post_id1035
	//Movement
	public string Movement{
		get{ return (string)Language.listId[@"id1035"];}
	}
	#endregion

	#region Post_id968
	//Marches
	public string Marches{
		get{ return (string)Language.listId[@"id968"];}
	}
	#endregion

	#region Post_id1034
	//How to play
	public string HowToPlay{
		// Last getter; each property carries its own key literal, so adding a menu string means
		// adding a new property here with its own key.
		get{ return (string)Language.listId[@"id1034"];}
	}
	#endregion
}
