/*
 * Supplies text strings taken from the shared Language.listId table, one fixed key per property.
 * Each single-string property indexes the table with its key on every read and casts the entry to
 * string, keeping no copy, so it reflects what the table holds at that moment. Statistics_List
 * works differently: on first read it gathers 168 consecutive entries, id5344 through id5511, into
 * one JSONArray, stores it in a private field and hands back that same array from then on. Nothing
 * here writes to the table, so the keys have to be present by the time a property is read.
 */
using UnityEngine;
using SimpleJson;
/// <summary>
/// Holds no state except the Statistics_List cache, so separate instances read the same table but
/// each builds and keeps its own array on first use.
/// </summary>
public class XInformation_AboutOtherPlayers_Dialog {

	#region Post_id2201
	//You're sure you want to unblock this player?
	public string YouSureYouWantToDeblockThisPlayer{
		// The key is looked up at read time rather than at construction, so a read made after the
		// table's entries are replaced returns the new text without recreating this object.
		get{ return (string)Language.listId[@"id2201"];}
	}
	#endregion

	#region Post_id2197
	//Blocked player won't send you letters, and you won't see his chat messages
	public string BlockedPlayerWontSendYouLettersAndYouWontSeeHisChatMessages{
		// The key is a fixed literal that has to match the table's entry exactly; the @ prefix
		// makes no difference here because the key holds no escape characters.
		get{ return (string)Language.listId[@"id2197"];}
	}
	#endregion

	#region Post_id2204
	//Helmet Item slot
	public string Slot_Helmet{
		get{ return (string)Language.listId[@"id2204"];}
	}
	#endregion

	#region Post_id2193
	//Name
	public string Name{
		// The region label names the same key the getter reads; the compiler ignores the label, so
		// when a key changes, updating the label by hand is what keeps the two matching.
		get{ return (string)Language.listId[@"id2193"];}
	}
	#endregion

	#region Post_id2175
	//Statistics
	public string Statistics{
		get{ return (string)Language.listId[@"id2175"];}
	}
	#endregion

	#region Post_id2207
	//Boots Item slot
	public string Slot_Boots{
		get{ return (string)Language.listId[@"id2207"];}
	}
	#endregion

	#region Post_id2170
	//Add Contact
	public string AddContact{
		get{ return (string)Language.listId[@"id2170"];}
	}
	#endregion

	#region Post_id2205
	//Chest Item slot
	public string Slot_Armor{
		get{ return (string)Language.listId[@"id2205"];}
	}
	#endregion

	#region Post_id2179
	//Unsuccessful Attacks
	public string UnsuccessfulAttacks{
		get{ return (string)Language.listId[@"id2179"];}
	}
	#endregion

	#region Post_id2199
	//Deblock user
	public string DeblockPlayer{
		get{ return (string)Language.listId[@"id2199"];}
	}
	#endregion

	#region Post_id2176
	//Wins
	public string Wins{
		get{ return (string)Language.listId[@"id2176"];}
	}
	#endregion

	#region Post_id2183
	//Ratio Kills/Deaths
	public string RatioKillsDeaths{
		// Returns only the label text; no kill or death counts pass through this class, so no
		// ratio is computed here.
		get{ return (string)Language.listId[@"id2183"];}
	}
	#endregion

	#region Post_id2181
	//Positions in Rankings: Power
	public string PositionsInRankings_Power{
		get{ return (string)Language.listId[@"id2181"];}
	}
	#endregion

	#region Post_id2194
	//Comment the Contact
	public string CommentContact{
		get{ return (string)Language.listId[@"id2194"];}
	}
	#endregion

	#region Post_id2173
	//Power
	public string Power{
		get{ return (string)Language.listId[@"id2173"];}
	}
	#endregion

	#region Post_id2184
	//Ratio of Wins/Defeats
	public string RatioWinsDefeats{
		get{ return (string)Language.listId[@"id2184"];}
	}
	#endregion

	#region Post_id2167
	//Hero
	public string Tab_Hero{
		get{ return (string)Language.listId[@"id2167"];}
	}
	#endregion

	#region Post_id2168
	//Mail
	public string Tab_Mail{
		get{ return (string)Language.listId[@"id2168"];}
	}
	#endregion

	#region Post_id2196
	//Block user
	public string BlockPlayer{
		get{ return (string)Language.listId[@"id2196"];}
	}
	#endregion

	#region Post_id2174
	//VIP Status
	public string VipStatus{
		get{ return (string)Language.listId[@"id2174"];}
	}
	#endregion

	#region Post_id2202
	//First Decoration Item slot
	public string Slot_Decoration1{
		get{ return (string)Language.listId[@"id2202"];}
	}
	#endregion

	#region Post_id2172
	//Alliance
	public string Alliance{
		get{ return (string)Language.listId[@"id2172"];}
	}
	#endregion

	#region Post_id2177
	//Defeats
	public string Defeats{
		get{ return (string)Language.listId[@"id2177"];}
	}
	#endregion

	#region Post_id2198
	//Block of contact. You're sure you want to block this account?
	public string YouSureYouWantToBlockThisPlayer{
		get{ return (string)Language.listId[@"id2198"];}
	}
	#endregion

	#region Post_id1770
	//Statistics of Battles
	public string StatisticsOfBattles{
		// Reads id1770, outside the id2166 to id2207 range that every other single string in this
		// class uses except Misc, so searching that range for this text will not find it.
		get{ return (string)Language.listId[@"id1770"];}
	}
	#endregion

	#region Post_id2182
	//Destroyed Forces
	public string DestroyedForces{
		get{ return (string)Language.listId[@"id2182"];}
	}
	#endregion

	#region Post_id2185
	//Miscellanea
	public string Miscellanea{
		get{ return (string)Language.listId[@"id2185"];}
	}
	#endregion

	#region Post_id2180
	//Positions in Rankings
	public string PositionsInRankings{
		get{ return (string)Language.listId[@"id2180"];}
	}
	#endregion

	#region Post_id2206
	//Hand Item slot
	public string Slot_Weapon{
		get{ return (string)Language.listId[@"id2206"];}
	}
	#endregion

	#region Post_id2171
	//City
	public string City{
		get{ return (string)Language.listId[@"id2171"];}
	}
	#endregion

	#region Post_id2166
	//Player
	public string Tab_Player{
		get{ return (string)Language.listId[@"id2166"];}
	}
	#endregion

	#region Post_id2203
	//Second Decoration Item slot
	public string Slot_Decoration2{
		get{ return (string)Language.listId[@"id2203"];}
	}
	#endregion

	#region Post_id2178
	//Successful Attacks
	public string SuccessfulAttacks{
		get{ return (string)Language.listId[@"id2178"];}
	}
	#endregion

	#region Post_id1771
	//Misc
	public string Misc{
		// Its key id1771 directly follows the id1770 used by StatisticsOfBattles, the only other
		// key here outside the id2166 to id2207 range.
		get{ return (string)Language.listId[@"id1771"];}
	}
	#endregion

	#region Post_id2200
	//If you deblock the player, you will see his messages again in the chat and receive letters from him
	public string IfYouDeblockPlayerYouWillSeeHisMessagesAgainInChatAndReceiveLettersFromHim{
		// Last of the uncached getters; everything above follows the same read-and-cast pattern,
		// while the member below caches its result.
		get{ return (string)Language.listId[@"id2200"];}
	}
	#endregion

	#region Post_id5344_id5511
	/// <summary>
	/// Null until Statistics_List is first read, then the filled array; nothing in this class sets
	/// it back to null, so the list keeps the table entries as they were at that first read even if
	/// the table changes later.
	/// </summary>
	private SimpleJson.JSONArray _Statistics_List;
		/// <summary>
		/// Builds on demand rather than in a constructor, so an instance whose list is never read
		/// performs none of the 168 lookups.
		/// </summary>
		public SimpleJson.JSONArray Statistics_List{
		get{
			// After the first build every read returns this same array object, not a copy, so a
			// caller that adds to or removes from it changes what every later reader of this
			// instance gets.
			if(_Statistics_List != null){
				return _Statistics_List;
			}
			// Starts empty; the Add calls that follow fill it strictly in key order, and that
			// order is what gives each entry its index.
			_Statistics_List = new SimpleJson.JSONArray();
			// Entries go in uncast, unlike the string getters, so each element is whatever the
			// table stores for its key. Index i holds key id(5344 + i): index 0 is id5344, index 6
			// is id5350.
			_Statistics_List.Add(Language.listId[@"id5344"]);
			_Statistics_List.Add(Language.listId[@"id5345"]);
			_Statistics_List.Add(Language.listId[@"id5346"]);
			_Statistics_List.Add(Language.listId[@"id5347"]);
			_Statistics_List.Add(Language.listId[@"id5348"]);
			_Statistics_List.Add(Language.listId[@"id5349"]);
			_Statistics_List.Add(Language.listId[@"id5350"]);
			_Statistics_List.Add(Language.listId[@"id5351"]);
			_Statistics_List.Add(Language.listId[@"id5352"]);
			_Statistics_List.Add(Language.listId[@"id5353"]);
			_Statistics_List.Add(Language.listId[@"id5354"]);
			_Statistics_List.Add(Language.listId[@"id5355"]);
			_Statistics_List.Add(Language.listId[@"id5356"]);
			_Statistics_List.Add(Language.listId[@"id5357"]);
			_Statistics_List.Add(Language.listId[@"id5358"]);
			_Statistics_List.Add(Language.listId[@"id5359"]);
			_Statistics_List.Add(Language.listId[@"id5360"]);
			_Statistics_List.Add(Language.listId[@"id5361"]);
			_Statistics_List.Add(Language.listId[@"id5362"]);
			_Statistics_List.Add(Language.listId[@"id5363"]);
			_Statistics_List.Add(Language.listId[@"id5364"]);
			_Statistics_List.Add(Language.listId[@"id5365"]);
			_Statistics_List.Add(Language.listId[@"id5366"]);
			_Statistics_List.Add(Language.listId[@"id5367"]);
			_Statistics_List.Add(Language.listId[@"id5368"]);
			_Statistics_List.Add(Language.listId[@"id5369"]);
			_Statistics_List.Add(Language.listId[@"id5370"]);
			_Statistics_List.Add(Language.listId[@"id5371"]);
			_Statistics_List.Add(Language.listId[@"id5372"]);
			_Statistics_List.Add(Language.listId[@"id5373"]);
			_Statistics_List.Add(Language.listId[@"id5374"]);
			_Statistics_List.Add(Language.listId[@"id5375"]);
			_Statistics_List.Add(Language.listId[@"id5376"]);
			_Statistics_List.Add(Language.listId[@"id5377"]);
			_Statistics_List.Add(Language.listId[@"id5378"]);
			_Statistics_List.Add(Language.listId[@"id5379"]);
			_Statistics_List.Add(Language.listId[@"id5380"]);
			_Statistics_List.Add(Language.listId[@"id5381"]);
			_Statistics_List.Add(Language.listId[@"id5382"]);
			_Statistics_List.Add(Language.listId[@"id5383"]);
			_Statistics_List.Add(Language.listId[@"id5384"]);
			_Statistics_List.Add(Language.listId[@"id5385"]);
			_Statistics_List.Add(Language.listId[@"id5386"]);
			_Statistics_List.Add(Language.listId[@"id5387"]);
			_Statistics_List.Add(Language.listId[@"id5388"]);
			_Statistics_List.Add(Language.listId[@"id5389"]);
			_Statistics_List.Add(Language.listId[@"id5390"]);
			_Statistics_List.Add(Language.listId[@"id5391"]);
			_Statistics_List.Add(Language.listId[@"id5392"]);
			_Statistics_List.Add(Language.listId[@"id5393"]);
			_Statistics_List.Add(Language.listId[@"id5394"]);
			_Statistics_List.Add(Language.listId[@"id5395"]);
			_Statistics_List.Add(Language.listId[@"id5396"]);
			_Statistics_List.Add(Language.listId[@"id5397"]);
			_Statistics_List.Add(Language.listId[@"id5398"]);
			_Statistics_List.Add(Language.listId[@"id5399"]);
			// Keys continue with no gaps, so this entry, id5400, sits at index 56 (5400 minus
			// 5344). Inserting or removing any line in this run shifts every later index by one,
			// so code reading the list by position would then get a different entry.
			_Statistics_List.Add(Language.listId[@"id5400"]);
			_Statistics_List.Add(Language.listId[@"id5401"]);
			_Statistics_List.Add(Language.listId[@"id5402"]);
			_Statistics_List.Add(Language.listId[@"id5403"]);
			_Statistics_List.Add(Language.listId[@"id5404"]);
			_Statistics_List.Add(Language.listId[@"id5405"]);
			_Statistics_List.Add(Language.listId[@"id5406"]);
			_Statistics_List.Add(Language.listId[@"id5407"]);
			_Statistics_List.Add(Language.listId[@"id5408"]);
			_Statistics_List.Add(Language.listId[@"id5409"]);
			_Statistics_List.Add(Language.listId[@"id5410"]);
			_Statistics_List.Add(Language.listId[@"id5411"]);
			_Statistics_List.Add(Language.listId[@"id5412"]);
			_Statistics_List.Add(Language.listId[@"id5413"]);
			_Statistics_List.Add(Language.listId[@"id5414"]);
			_Statistics_List.Add(Language.listId[@"id5415"]);
			_Statistics_List.Add(Language.listId[@"id5416"]);
			_Statistics_List.Add(Language.listId[@"id5417"]);
			_Statistics_List.Add(Language.listId[@"id5418"]);
			_Statistics_List.Add(Language.listId[@"id5419"]);
			_Statistics_List.Add(Language.listId[@"id5420"]);
			_Statistics_List.Add(Language.listId[@"id5421"]);
			_Statistics_List.Add(Language.listId[@"id5422"]);
			_Statistics_List.Add(Language.listId[@"id5423"]);
			_Statistics_List.Add(Language.listId[@"id5424"]);
			_Statistics_List.Add(Language.listId[@"id5425"]);
			_Statistics_List.Add(Language.listId[@"id5426"]);
			_Statistics_List.Add(Language.listId[@"id5427"]);
			_Statistics_List.Add(Language.listId[@"id5428"]);
			_Statistics_List.Add(Language.listId[@"id5429"]);
			_Statistics_List.Add(Language.listId[@"id5430"]);
			_Statistics_List.Add(Language.listId[@"id5431"]);
			_Statistics_List.Add(Language.listId[@"id5432"]);
			_Statistics_List.Add(Language.listId[@"id5433"]);
			_Statistics_List.Add(Language.listId[@"id5434"]);
			_Statistics_List.Add(Language.listId[@"id5435"]);
			_Statistics_List.Add(Language.listId[@"id5436"]);
			_Statistics_List.Add(Language.listId[@"id5437"]);
			_Statistics_List.Add(Language.listId[@"id5438"]);
			_Statistics_List.Add(Language.listId[@"id5439"]);
			_Statistics_List.Add(Language.listId[@"id5440"]);
			_Statistics_List.Add(Language.listId[@"id5441"]);
			_Statistics_List.Add(Language.listId[@"id5442"]);
			_Statistics_List.Add(Language.listId[@"id5443"]);
			_Statistics_List.Add(Language.listId[@"id5444"]);
			_Statistics_List.Add(Language.listId[@"id5445"]);
			_Statistics_List.Add(Language.listId[@"id5446"]);
			_Statistics_List.Add(Language.listId[@"id5447"]);
			_Statistics_List.Add(Language.listId[@"id5448"]);
			_Statistics_List.Add(Language.listId[@"id5449"]);
			_Statistics_List.Add(Language.listId[@"id5450"]);
			_Statistics_List.Add(Language.listId[@"id5451"]);
			_Statistics_List.Add(Language.listId[@"id5452"]);
			_Statistics_List.Add(Language.listId[@"id5453"]);
			_Statistics_List.Add(Language.listId[@"id5454"]);
			_Statistics_List.Add(Language.listId[@"id5455"]);
			_Statistics_List.Add(Language.listId[@"id5456"]);
			_Statistics_List.Add(Language.listId[@"id5457"]);
			_Statistics_List.Add(Language.listId[@"id5458"]);
			_Statistics_List.Add(Language.listId[@"id5459"]);
			_Statistics_List.Add(Language.listId[@"id5460"]);
			_Statistics_List.Add(Language.listId[@"id5461"]);
			_Statistics_List.Add(Language.listId[@"id5462"]);
			_Statistics_List.Add(Language.listId[@"id5463"]);
			_Statistics_List.Add(Language.listId[@"id5464"]);
			_Statistics_List.Add(Language.listId[@"id5465"]);
			_Statistics_List.Add(Language.listId[@"id5466"]);
			_Statistics_List.Add(Language.listId[@"id5467"]);
			_Statistics_List.Add(Language.listId[@"id5468"]);
			_Statistics_List.Add(Language.listId[@"id5469"]);
			_Statistics_List.Add(Language.listId[@"id5470"]);
			_Statistics_List.Add(Language.listId[@"id5471"]);
			_Statistics_List.Add(Language.listId[@"id5472"]);
			_Statistics_List.Add(Language.listId[@"id5473"]);
			_Statistics_List.Add(Language.listId[@"id5474"]);
			_Statistics_List.Add(Language.listId[@"id5475"]);
			_Statistics_List.Add(Language.listId[@"id5476"]);
			_Statistics_List.Add(Language.listId[@"id5477"]);
			_Statistics_List.Add(Language.listId[@"id5478"]);
			_Statistics_List.Add(Language.listId[@"id5479"]);
			_Statistics_List.Add(Language.listId[@"id5480"]);
			_Statistics_List.Add(Language.listId[@"id5481"]);
			_Statistics_List.Add(Language.listId[@"id5482"]);
			_Statistics_List.Add(Language.listId[@"id5483"]);
			_Statistics_List.Add(Language.listId[@"id5484"]);
			_Statistics_List.Add(Language.listId[@"id5485"]);
			_Statistics_List.Add(Language.listId[@"id5486"]);
			_Statistics_List.Add(Language.listId[@"id5487"]);
			_Statistics_List.Add(Language.listId[@"id5488"]);
			_Statistics_List.Add(Language.listId[@"id5489"]);
			_Statistics_List.Add(Language.listId[@"id5490"]);
			_Statistics_List.Add(Language.listId[@"id5491"]);
			_Statistics_List.Add(Language.listId[@"id5492"]);
			_Statistics_List.Add(Language.listId[@"id5493"]);
			_Statistics_List.Add(Language.listId[@"id5494"]);
			_Statistics_List.Add(Language.listId[@"id5495"]);
			_Statistics_List.Add(Language.listId[@"id5496"]);
			_Statistics_List.Add(Language.listId[@"id5497"]);
			_Statistics_List.Add(Language.listId[@"id5498"]);
			_Statistics_List.Add(Language.listId[@"id5499"]);
			_Statistics_List.Add(Language.listId[@"id5500"]);
			_Statistics_List.Add(Language.listId[@"id5501"]);
			_Statistics_List.Add(Language.listId[@"id5502"]);
			_Statistics_List.Add(Language.listId[@"id5503"]);
			_Statistics_List.Add(Language.listId[@"id5504"]);
			_Statistics_List.Add(Language.listId[@"id5505"]);
			_Statistics_List.Add(Language.listId[@"id5506"]);
			_Statistics_List.Add(Language.listId[@"id5507"]);
			_Statistics_List.Add(Language.listId[@"id5508"]);
			_Statistics_List.Add(Language.listId[@"id5509"]);
			_Statistics_List.Add(Language.listId[@"id5510"]);
			// The final entry, id5511, lands at index 167 (5511 minus 5344), so the finished array
			// has 168 elements.
			_Statistics_List.Add(Language.listId[@"id5511"]);
			// Returned on this first call and, through the null check above, on every later one.
			return _Statistics_List;
		}
	}
	#endregion
}
