using UnityEngine;
using SimpleJson;
/// <summary>
/// Labels for the block list. These are plain lookups on every read.
/// </summary>
public class XBlacklist_Dialog {

	#region Post_id2417
	//The blocked user won't send you letters and you won't see his messages in the chat
	public string BlockedUserWontSendYouLettersAndYouWontSeeHisChatMessages{
		get{ return (string)Language.listId[@"id2417"];}
	}
	#endregion

	#region Post_id2416
	//The player is blocked
	public string PlayerIsBlocked{
		get{ return (string)Language.listId[@"id2416"];}
	}
	#endregion

	#region Post_id1925
	//Name
	public string Win_Name{
		// This is a different key from Name (id2193) in the player dialog, even though both key
		// comments say "Name".
		get{ return (string)Language.listId[@"id1925"];}
	}
	#endregion

	#region Post_id2418
	//Comment
	public string CommentToContact{
		get{ return (string)Language.listId[@"id2418"];}
	}
	#endregion

	#region Post_id2493
	//Sorry, contacts weren't found
	public string ContactsNotFound{
		get{ return (string)Language.listId[@"id2493"];}
	}
	#endregion
}
