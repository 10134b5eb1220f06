using System;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A list of help requests; a node that is not an array gives an empty list.
    /// </summary>
    public class AllianceHelpRequestEventData
    {
        public readonly List<AllianceHelpRequestData> List = new List<AllianceHelpRequestData>();

        public AllianceHelpRequestEventData(JSONNode data, DateTime receiveTime)
        {
            JSONArray array = data.AsArray;
            if (array == null)
                return;
            foreach (JSONNode node in array)
                List.Add(new AllianceHelpRequestData(node, receiveTime));
        }
    }
}
