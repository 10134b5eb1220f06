/*
 * Provides two lists of material texts, Name and Description, each built lazily into a cached
 * JSONArray of thirteen entries. The entries come from consecutive Language.listId keys added in
 * ascending order. Because both lists have the same length, any index from 0 to 12 is valid in
 * either one.
 */
using SimpleJson;
using UnityEngine;

public class XMaterials
{
	/// <summary>
	/// Both caches stay null until their getter first runs; after that, the built array is reused
	/// for the life of the instance.
	/// </summary>
	JSONArray _Description;
	JSONArray _Name;


	public JSONArray Description
	{
		get
		{
			// Every read after the first returns the cached array, so later changes to
			// Language.listId are not picked up.
			if (_Description != null) return _Description;
			_Description = new JSONArray();
			_Description.Add(Language.listId["id644"]);
			_Description.Add(Language.listId["id645"]);
			_Description.Add(Language.listId["id646"]);
			_Description.Add(Language.listId["id647"]);
			_Description.Add(Language.listId["id648"]);
			_Description.Add(Language.listId["id649"]);
			_Description.Add(Language.listId["id650"]);
			_Description.Add(Language.listId["id651"]);
			_Description.Add(Language.listId["id652"]);
			_Description.Add(Language.listId["id653"]);
			_Description.Add(Language.listId["id654"]);
			_Description.Add(Language.listId["id655"]);
			_Description.Add(Language.listId["id656"]);
			return _Description;
		}
	}
	public JSONArray Name
	{
		get
		{
			// Same pattern as Description, but it draws from the key run id627 to id639, which
			// puts id627 at index 0 and id639 at index 12.
			if (_Name != null) return _Name;
			_Name = new JSONArray();
			_Name.Add(Language.listId["id627"]);
			_Name.Add(Language.listId["id628"]);
			_Name.Add(Language.listId["id629"]);
			_Name.Add(Language.listId["id630"]);
			_Name.Add(Language.listId["id631"]);
			_Name.Add(Language.listId["id632"]);
			_Name.Add(Language.listId["id633"]);
			_Name.Add(Language.listId["id634"]);
			_Name.Add(Language.listId["id635"]);
			_Name.Add(Language.listId["id636"]);
			_Name.Add(Language.listId["id637"]);
			_Name.Add(Language.listId["id638"]);
			_Name.Add(Language.listId["id639"]);
			return _Name;
		}
	}
}
