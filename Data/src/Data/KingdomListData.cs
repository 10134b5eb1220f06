/*
 * Builds the list of kingdoms from the node's "knd" array, one KingdomData per element, in array
 * order.
 */
using System.Collections.Generic;
using SimpleJson;
using Server;

namespace Data
{
    public class KingdomListData : BaseData
    {
        /// <summary>
        /// Public and not readonly, so callers may replace the list.
        /// </summary>
        public List<KingdomData> Kingdoms = new List<KingdomData>();

        public KingdomListData(JSONNode data) : base(data)
        {
            JSONArray array = data["knd"].AsArray;
            for (int i = 0; i < array.Count; i++)
            {
                Kingdoms.Add(new KingdomData(array[i]));
            }
        }
    }
}
