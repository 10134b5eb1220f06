/// <summary>
/// Builds two lazily cached JSON arrays of localized system-message text, one of titles and one of
/// message bodies. Each getter fills its array from fixed Language.listId keys on first read and
/// returns that same instance afterwards, so later changes to the dictionary do not reach it. Both
/// arrays hold 28 entries, so any index valid in one is valid in the other.
/// </summary>
public class XTypes_Of_System_Messages
{
	private	SimpleJson.JSONArray				_Message;
	public SimpleJson.JSONArray Message
	{
		get
		{
			// A null field means the array is not yet built; the field is never reset to null
			// here, so later reads skip the Add sequence.
			if(_Message != null)
				return _Message;
			
			_Message = new SimpleJson.JSONArray();
			_Message.Add(Language.listId["id1290"]);
			_Message.Add(Language.listId["id1291"]);
			_Message.Add(Language.listId["id1292"]);
			_Message.Add(Language.listId["id1293"]);
			_Message.Add(Language.listId["id1294"]);
			_Message.Add(Language.listId["id1295"]);
			_Message.Add(Language.listId["id1296"]);
			_Message.Add(Language.listId["id1297"]);
			_Message.Add(Language.listId["id1298"]);
			_Message.Add(Language.listId["id1299"]);
			_Message.Add(Language.listId["id1300"]);
			// Index follows the Add order, not the key number: after id1300 at index 10 the list
			// jumps to id2398 and later goes back to id1692, so inserting a line shifts every
			// later index.
			_Message.Add(Language.listId["id2398"]);
			_Message.Add(Language.listId["id2399"]);
			_Message.Add(Language.listId["id3458"]);
			_Message.Add(Language.listId["id1692"]);
			_Message.Add(Language.listId["id1693"]);
			_Message.Add(Language.listId["id1694"]);
			_Message.Add(Language.listId["id1695"]);
			_Message.Add(Language.listId["id5808"]);
			_Message.Add(Language.listId["id5809"]);
			_Message.Add(Language.listId["id6007"]);
			_Message.Add(Language.listId["id6008"]);
			_Message.Add(Language.listId["id6418"]);
			_Message.Add(Language.listId["id6434"]);
			_Message.Add(Language.listId["id6435"]);
			_Message.Add(Language.listId["id6436"]);
			_Message.Add(Language.listId["id6437"]);
			_Message.Add(Language.listId["id6438"]);
			return _Message;
		}
	}
	
	private	SimpleJson.JSONArray				_Title;
	public SimpleJson.JSONArray Title
	{
		get
		{
			if(_Title != null)
				return _Title;
			
			_Title = new SimpleJson.JSONArray();
			_Title.Add(Language.listId["id1279"]);
			_Title.Add(Language.listId["id1280"]);
			_Title.Add(Language.listId["id1281"]);
			_Title.Add(Language.listId["id1282"]);
			_Title.Add(Language.listId["id1283"]);
			_Title.Add(Language.listId["id1284"]);
			_Title.Add(Language.listId["id1285"]);
			_Title.Add(Language.listId["id1286"]);
			_Title.Add(Language.listId["id1287"]);
			_Title.Add(Language.listId["id1288"]);
			_Title.Add(Language.listId["id1289"]);
			_Title.Add(Language.listId["id2396"]);
			_Title.Add(Language.listId["id2397"]);
			_Title.Add(Language.listId["id3457"]);
			// Title index 14 is id1688, while Message index 14 is id1692; the two arrays match
			// only by position, so an entry added to one but not the other leaves their counts
			// unequal.
			_Title.Add(Language.listId["id1688"]);
			_Title.Add(Language.listId["id1689"]);
			_Title.Add(Language.listId["id1690"]);
			_Title.Add(Language.listId["id1691"]);
			_Title.Add(Language.listId["id5810"]);
			_Title.Add(Language.listId["id5811"]);
			_Title.Add(Language.listId["id6009"]);
			_Title.Add(Language.listId["id6010"]);
			_Title.Add(Language.listId["id6439"]);
			_Title.Add(Language.listId["id6440"]);
			_Title.Add(Language.listId["id6441"]);
			_Title.Add(Language.listId["id6442"]);
			_Title.Add(Language.listId["id6443"]);
			_Title.Add(Language.listId["id6444"]);
			return _Title;
		}
	}
}
