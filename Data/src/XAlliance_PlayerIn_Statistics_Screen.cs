/*
 * Holds the text for the alliance statistics screen. The string properties look up Language.listId
 * on every read. AllianceStatistics builds a 48-entry JSONArray on its first read and returns that
 * same instance afterwards. Because of this split, a change to the table after the first read
 * shows in the labels but not in the array. Anything a caller adds to or removes from the returned
 * array is seen by every later reader of this instance.
 */
using SimpleJson;

public class XAlliance_PlayerIn_Statistics_Screen
{
	/// <summary>
	/// Null until AllianceStatistics is first read; after that it holds the cached array, and this
	/// class never resets it.
	/// </summary>
	private JSONArray _AllianceStatistics;

	public string RatioWinsDefeats
	{
		get
		{
			// The cast assumes the value stored under this key is a string; every label property
			// below follows the same pattern.
			return (string)Language.listId["id2096"];
		}
	}

	public string Wins
	{
		get
		{
			return (string)Language.listId["id2094"];
		}
	}

	public string DestroyedForces
	{
		get
		{
			return (string)Language.listId["id2089"];
		}
	}

	public string Defeats
	{
		get
		{
			return (string)Language.listId["id2095"];
		}
	}

	public string Earned
	{
		get
		{
			return (string)Language.listId["id2097"];
		}
	}

	public string RatioKillsDeaths
	{
		get
		{
			return (string)Language.listId["id2092"];
		}
	}

	public string DestroyedCities
	{
		get
		{
			return (string)Language.listId["id2093"];
		}
	}

	public string LostForces
	{
		get
		{
			return (string)Language.listId["id2090"];
		}
	}

	public string Win_Name
	{
		get
		{
			return (string)Language.listId["id2088"];
		}
	}

	public string DestroyedTraps
	{
		get
		{
			return (string)Language.listId["id2091"];
		}
	}

	/// <summary>
	/// Entries keep the order in which they are added. Index 0 is id5578, and indices 1 to 47 map
	/// in sequence to id6022 through id6068, so index 5, for example, reads id6026.
	/// </summary>
	public JSONArray AllianceStatistics
	{
		get
		{
			// Later reads return the cached array without touching Language.listId again.
			if (this._AllianceStatistics != null)
			{
				return this._AllianceStatistics;
			}
			// The field is assigned before the array is filled, so if a lookup below fails, the
			// partly filled array stays cached and later reads return it.
			this._AllianceStatistics = new JSONArray();
			// Entries are added as raw table values, without the string cast that the label
			// properties use.
			this._AllianceStatistics.Add(Language.listId["id5578"]);
			this._AllianceStatistics.Add(Language.listId["id6022"]);
			this._AllianceStatistics.Add(Language.listId["id6023"]);
			this._AllianceStatistics.Add(Language.listId["id6024"]);
			this._AllianceStatistics.Add(Language.listId["id6025"]);
			this._AllianceStatistics.Add(Language.listId["id6026"]);
			this._AllianceStatistics.Add(Language.listId["id6027"]);
			this._AllianceStatistics.Add(Language.listId["id6028"]);
			this._AllianceStatistics.Add(Language.listId["id6029"]);
			this._AllianceStatistics.Add(Language.listId["id6030"]);
			this._AllianceStatistics.Add(Language.listId["id6031"]);
			this._AllianceStatistics.Add(Language.listId["id6032"]);
			this._AllianceStatistics.Add(Language.listId["id6033"]);
			this._AllianceStatistics.Add(Language.listId["id6034"]);
			this._AllianceStatistics.Add(Language.listId["id6035"]);
			this._AllianceStatistics.Add(Language.listId["id6036"]);
			this._AllianceStatistics.Add(Language.listId["id6037"]);
			this._AllianceStatistics.Add(Language.listId["id6038"]);
			this._AllianceStatistics.Add(Language.listId["id6039"]);
			this._AllianceStatistics.Add(Language.listId["id6040"]);
			this._AllianceStatistics.Add(Language.listId["id6041"]);
			this._AllianceStatistics.Add(Language.listId["id6042"]);
			this._AllianceStatistics.Add(Language.listId["id6043"]);
			this._AllianceStatistics.Add(Language.listId["id6044"]);
			this._AllianceStatistics.Add(Language.listId["id6045"]);
			this._AllianceStatistics.Add(Language.listId["id6046"]);
			this._AllianceStatistics.Add(Language.listId["id6047"]);
			this._AllianceStatistics.Add(Language.listId["id6048"]);
			this._AllianceStatistics.Add(Language.listId["id6049"]);
			this._AllianceStatistics.Add(Language.listId["id6050"]);
			this._AllianceStatistics.Add(Language.listId["id6051"]);
			this._AllianceStatistics.Add(Language.listId["id6052"]);
			this._AllianceStatistics.Add(Language.listId["id6053"]);
			this._AllianceStatistics.Add(Language.listId["id6054"]);
			this._AllianceStatistics.Add(Language.listId["id6055"]);
			this._AllianceStatistics.Add(Language.listId["id6056"]);
			this._AllianceStatistics.Add(Language.listId["id6057"]);
			this._AllianceStatistics.Add(Language.listId["id6058"]);
			this._AllianceStatistics.Add(Language.listId["id6059"]);
			this._AllianceStatistics.Add(Language.listId["id6060"]);
			this._AllianceStatistics.Add(Language.listId["id6061"]);
			this._AllianceStatistics.Add(Language.listId["id6062"]);
			this._AllianceStatistics.Add(Language.listId["id6063"]);
			this._AllianceStatistics.Add(Language.listId["id6064"]);
			this._AllianceStatistics.Add(Language.listId["id6065"]);
			this._AllianceStatistics.Add(Language.listId["id6066"]);
			this._AllianceStatistics.Add(Language.listId["id6067"]);
			this._AllianceStatistics.Add(Language.listId["id6068"]);
			return this._AllianceStatistics;
		}
	}
}
