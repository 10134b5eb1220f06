using UnityEngine;
using SimpleJson;
/// <summary>
/// Labels for espionage statistics, keys id2726 to id2735. These are plain lookups on every read,
/// with no caching.
/// </summary>
public class XStronghold_Statistics_Espionage_Screen {

	#region Post_id2729
	//Ratio of Successful/Unsuccessful Espionages
	public string RatioOfSuccessfulUnsuccessfulEspionages{
		// This is only the label text. Working out the ratio itself is not done here.
		get{ return (string)Language.listId[@"id2729"];}
	}
	#endregion

	#region Post_id2732
	//Ratio of Kills/Losses of Spies
	public string RatioOfKillsLossesOfSpies{
		get{ return (string)Language.listId[@"id2732"];}
	}
	#endregion

	#region Post_id2727
	//Successful Espionages
	public string SuccessfulEspionages{
		get{ return (string)Language.listId[@"id2727"];}
	}
	#endregion

	#region Post_id2726
	//Total Espionages
	public string TotalEspionages{
		get{ return (string)Language.listId[@"id2726"];}
	}
	#endregion

	#region Post_id2733
	//Successful Defenses Against Enemy Espionage
	public string SuccessfulDefensesAgainstEnemyEspionage{
		get{ return (string)Language.listId[@"id2733"];}
	}
	#endregion

	#region Post_id2731
	//Spies Lost
	public string SpiesLost{
		get{ return (string)Language.listId[@"id2731"];}
	}
	#endregion

	#region Post_id2728
	//Unsuccessful Espionages
	public string UnsuccessfulEspionages{
		get{ return (string)Language.listId[@"id2728"];}
	}
	#endregion

	#region Post_id2730
	//Spies of Enemy Killed
	public string SpiesOfEnemyKilled{
		get{ return (string)Language.listId[@"id2730"];}
	}
	#endregion

	#region Post_id2734
	//Unsuccessful Defenses Against Enemy Espionage
	public string UnsuccessfulDefensesAgainstEnemyEspionage{
		get{ return (string)Language.listId[@"id2734"];}
	}
	#endregion

	#region Post_id2735
	//Ratio of Successful/Unsuccessful Defenses Against Espionage
	public string RatioOfSuccessfulUnsuccessfulDefensesAgainstEspionage{
		get{ return (string)Language.listId[@"id2735"];}
	}
	#endregion
}
