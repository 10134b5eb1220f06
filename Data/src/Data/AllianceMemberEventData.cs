using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A list of alliance members; a node that is not an array gives an empty list.
    /// </summary>
    public class AllianceMemberEventData
    {
        public readonly List<AllianceMemberData> List = new List<AllianceMemberData>();

        public AllianceMemberEventData(JSONNode data)
        {
            JSONArray array = data.AsArray;
            if (array == null)
                return;
            foreach (JSONNode node in array)
                List.Add(new AllianceMemberData(node));
        }
    }
}
