/// <summary>
/// Builds two lazily cached JSON arrays of localized location text, one of names and one of
/// descriptions, from fixed Language.listId keys. Each array is filled on first read and the same
/// instance is returned afterwards, so later changes to Language.listId do not reach it.
/// </summary>
public class XLocations
{
	private	SimpleJson.JSONArray				_Description;
	public SimpleJson.JSONArray Description
	{
		get
		{
			if(_Description != null)
				return _Description;
			
			// An entry's index follows the Add order, not the key number, so inserting a line
			// shifts every later index.
			_Description = new SimpleJson.JSONArray();
			_Description.Add(Language.listId["id553"]);
			_Description.Add(Language.listId["id554"]);
			_Description.Add(Language.listId["id555"]);
			_Description.Add(Language.listId["id556"]);
			_Description.Add(Language.listId["id557"]);
			_Description.Add(Language.listId["id558"]);
			_Description.Add(Language.listId["id559"]);
			_Description.Add(Language.listId["id560"]);
			_Description.Add(Language.listId["id563"]);
			_Description.Add(Language.listId["id564"]);
			return _Description;
		}
	}

	private	SimpleJson.JSONArray				_Name;
	public SimpleJson.JSONArray Name
	{
		get
		{
			if(_Name != null)
				return _Name;
			
			// Name holds eleven entries and Description ten, so index 10 exists only in Name.
			_Name = new SimpleJson.JSONArray();
			_Name.Add(Language.listId["id545"]);
			_Name.Add(Language.listId["id546"]);
			_Name.Add(Language.listId["id547"]);
			_Name.Add(Language.listId["id548"]);
			_Name.Add(Language.listId["id549"]);
			_Name.Add(Language.listId["id550"]);
			_Name.Add(Language.listId["id551"]);
			_Name.Add(Language.listId["id552"]);
			_Name.Add(Language.listId["id561"]);
			_Name.Add(Language.listId["id562"]);
			_Name.Add(Language.listId["id6318"]);
			return _Name;
		}
	}
}
