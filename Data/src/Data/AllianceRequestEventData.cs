/*
 * Wraps each node of the "rqs" array of a socket event in an AllianceRequestData and adds them to
 * List in the order the server sent them.
 */
using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Alliance requests from a server message ("rqs").
    /// </summary>
    public class AllianceRequestEventData
    {
        public readonly List<AllianceRequestData> List = new List<AllianceRequestData>();

        public AllianceRequestEventData(SocketEventData data)
        {
            foreach (JSONNode node in data.Data["rqs"].AsArray)
                List.Add(new AllianceRequestData(node));
        }
    }
}
