using UnityEngine;
using SimpleJson;
/// <summary>
/// Texts for the place-of-power dialog. This class has two cached arrays, and the rest are lookups
/// done on every read.
/// </summary>
public class XPlaceOfPower_Title_Dialog {

	#region Post_id6407
	//Here are listed all titles that King can appoint and jarls, which they are assigned
	public string HereAreListedAllTitlesThatKingCanAppointAndJarlsWhichTheyAreAssigned{
		// This id6407 is used as-is. Do not confuse it with the neighbouring id6406, which is
		// Tab_Title.
		get{ return (string)Language.listId[@"id6407"];}
	}
	#endregion

	#region Post_id6411
	//Troops
	public string Tab_Troops{
		get{ return (string)Language.listId[@"id6411"];}
	}
	#endregion

	#region Post_id6397
	//It listed all available titles that you can assign to selected jarl
	public string ItIistsAllAvailableTitlesThatYouCanAssignToSelectedJarl{
		get{ return (string)Language.listId[@"id6397"];}
	}
	#endregion

	#region Post_id6406
	//Title
	public string Tab_Title{
		get{ return (string)Language.listId[@"id6406"];}
	}
	#endregion

	#region Post_id6412
	//Total amount of troops that used to protect the place of power
	public string TotalTroopsGuardingPlaceOfPower{
		get{ return (string)Language.listId[@"id6412"];}
	}
	#endregion

	#region Post_id6345
	//Appoint title "{0}" to Jarl {1}?
	public string AssignToJarlNTitleN{
		// The key comment shows the placeholders {0} and {1}. The returned string is raw, so the
		// caller has to fill them in.
		get{ return (string)Language.listId[@"id6345"];}
	}
	#endregion

	#region Post_id6401
	//For successful ownership of Places of power for a day, you get a reward
	public string ForSuccessfulOwnershipOfPlacesOfPowerForADayYouGetAReward{
		get{ return (string)Language.listId[@"id6401"];}
	}
	#endregion

	#region Post_id6416
	//Total physical amount of troops some jarl has with selected title (critical damage will be applied to whole amount)
	public string TotalTroopsHeadcount{
		get{ return (string)Language.listId[@"id6416"];}
	}
	#endregion

	#region Post_id7455
	//If your place was captured when your reinforcements are on your way you get the reward right away
	public string IfYourPlaceWasCaptureWhenYourReinforceOnMarch{
		get{ return (string)Language.listId[@"id7455"];}
	}
	#endregion

	#region Post_id6414
	//Number of scouts used to protect the place of power
	public string NumberOfScouts{
		get{ return (string)Language.listId[@"id6414"];}
	}
	#endregion

	#region Post_id6413
	//Number of troops used to protect the place of power
	public string NumberOfTroops{
		get{ return (string)Language.listId[@"id6413"];}
	}
	#endregion

	#region Post_id7454
	//Info
	public string Tab_Info{
		get{ return (string)Language.listId[@"id7454"];}
	}
	#endregion

	#region Post_id6409
	//Given to:
	public string GivenTo{
		get{ return (string)Language.listId[@"id6409"];}
	}
	#endregion

	#region Post_id6398
	//You have already assigned all available titles
	public string YouHaveAlreadyAssignedAllAvailableTitles{
		get{ return (string)Language.listId[@"id6398"];}
	}
	#endregion

	#region Post_id6415
	//All of your clansmens troops guarding place of power are shown here. All of this troops will take critical damage until critical day is over
	public string AllOfYourClansmensTroopsGuardingPlaceOfPowerAreShownHere{
		get{ return (string)Language.listId[@"id6415"];}
	}
	#endregion

	#region Post_id6403
	//Place of power - {0}
	public string PlaceOfPowerKonung{
		// The key comment shows one placeholder, {0}, which the caller fills in.
		get{ return (string)Language.listId[@"id6403"];}
	}
	#endregion

	#region Post_id6344
	//Title
	public string Connected_Win_Name_AssignTitle{
		get{ return (string)Language.listId[@"id6344"];}
	}
	#endregion

	#region Post_id6410
	//Title is not given to any Jarl
	public string TitleNotGiven{
		get{ return (string)Language.listId[@"id6410"];}
	}
	#endregion

	#region Post_id6400
	//Reward for place of power
	public string RewardPlacePower{
		get{ return (string)Language.listId[@"id6400"];}
	}
	#endregion

	#region Post_id6408
	//Duration
	public string Duration{
		get{ return (string)Language.listId[@"id6408"];}
	}
	#endregion

	#region Post_id6404
	//Status
	public string PlaceOfPowerStatus{
		get{ return (string)Language.listId[@"id6404"];}
	}
	#endregion

	#region Post_id6405
	//Place of power - Most important location in center of each kingdom. Leader of a clan that owns a place of power is Konung
	public string PlaceOfPowerMostImportantLocationInCenterOfEachKingdomLeaderOfAClanThatOwnsAPlaceOfPowerItIsKonung{
		get{ return (string)Language.listId[@"id6405"];}
	}
	#endregion

	#region Post_id6363_id6379
	/// <summary>
	/// This is null until the first read, and then kept for good. It has the same first-read-only
	/// behaviour as Titles_Name.
	/// </summary>
	private SimpleJson.JSONArray _Titles_Description;
		public SimpleJson.JSONArray Titles_Description{
		get{
			if(_Titles_Description != null){
				return _Titles_Description;
			}
			// This holds 17 entries from keys id6363 through id6379. Index i holds id(6363 + i):
			// index 0 is id6363 and index 16 is id6379.
			_Titles_Description = new SimpleJson.JSONArray();
			_Titles_Description.Add(Language.listId[@"id6363"]);
			_Titles_Description.Add(Language.listId[@"id6364"]);
			_Titles_Description.Add(Language.listId[@"id6365"]);
			_Titles_Description.Add(Language.listId[@"id6366"]);
			_Titles_Description.Add(Language.listId[@"id6367"]);
			_Titles_Description.Add(Language.listId[@"id6368"]);
			_Titles_Description.Add(Language.listId[@"id6369"]);
			_Titles_Description.Add(Language.listId[@"id6370"]);
			_Titles_Description.Add(Language.listId[@"id6371"]);
			_Titles_Description.Add(Language.listId[@"id6372"]);
			_Titles_Description.Add(Language.listId[@"id6373"]);
			_Titles_Description.Add(Language.listId[@"id6374"]);
			_Titles_Description.Add(Language.listId[@"id6375"]);
			_Titles_Description.Add(Language.listId[@"id6376"]);
			_Titles_Description.Add(Language.listId[@"id6377"]);
			_Titles_Description.Add(Language.listId[@"id6378"]);
			// This is the last description key. Titles_Name also has 17 entries, so the same index
			// is valid in both arrays.
			_Titles_Description.Add(Language.listId[@"id6379"]);
			return _Titles_Description;
		}
	}
	#endregion

	#region Post_id6346_id6362
	/// <summary>
	/// This is null until the first read, and then reused for the life of the object.
	/// </summary>
	private SimpleJson.JSONArray _Titles_Name;
		public SimpleJson.JSONArray Titles_Name{
		get{
			if(_Titles_Name != null){
				return _Titles_Name;
			}
			// This holds 17 entries from keys id6346 through id6362. Index i holds id(6346 + i):
			// index 0 is id6346 and index 16 is id6362.
			_Titles_Name = new SimpleJson.JSONArray();
			// This range ends at id6362, just before the description range starts at id6363.
			// Adding a name here means shifting the description keys too, or the indices no longer
			// line up.
			_Titles_Name.Add(Language.listId[@"id6346"]);
			_Titles_Name.Add(Language.listId[@"id6347"]);
			_Titles_Name.Add(Language.listId[@"id6348"]);
			_Titles_Name.Add(Language.listId[@"id6349"]);
			_Titles_Name.Add(Language.listId[@"id6350"]);
			_Titles_Name.Add(Language.listId[@"id6351"]);
			_Titles_Name.Add(Language.listId[@"id6352"]);
			_Titles_Name.Add(Language.listId[@"id6353"]);
			_Titles_Name.Add(Language.listId[@"id6354"]);
			_Titles_Name.Add(Language.listId[@"id6355"]);
			_Titles_Name.Add(Language.listId[@"id6356"]);
			_Titles_Name.Add(Language.listId[@"id6357"]);
			_Titles_Name.Add(Language.listId[@"id6358"]);
			_Titles_Name.Add(Language.listId[@"id6359"]);
			_Titles_Name.Add(Language.listId[@"id6360"]);
			_Titles_Name.Add(Language.listId[@"id6361"]);
			_Titles_Name.Add(Language.listId[@"id6362"]);
			return _Titles_Name;
		}
	}
	#endregion
}
