/*
 * Maps resource types to amounts from a JSON array of objects, each giving the type under "rid"
 * and the amount under "v".
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using Server;

namespace Data
{
    public class BattleResourceData : BaseData
    {
		public readonly Dictionary<ResourceType, int> Resources = new Dictionary<ResourceType, int>();

		public BattleResourceData(JSONNode data) : base(data) {
			JSONArray array = data.AsArray;
			if (array == null)
				return;
			foreach (var a in array)
			{
				// A repeated type overwrites the earlier amount, and a non-array node leaves the
				// map empty.
				Resources[(ResourceType)a["rid"].AsInt] = a["v"].AsInt;
			}
		}
    }
}
