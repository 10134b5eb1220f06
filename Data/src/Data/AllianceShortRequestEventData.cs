using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The user's own alliance requests in short form: for each kind of request, the alliances it
    /// concerns ("rqs": [{"tp": kind, "als": [alliance ids]}]).
    /// </summary>
    public class AllianceShortRequestEventData
    {
        public readonly Dictionary<MessageType, ShortRequests> Dictionary = new Dictionary<MessageType, ShortRequests>();

        public AllianceShortRequestEventData(SocketEventData data)
        {
            foreach (JSONNode node in data.Data["rqs"].AsArray)
            {
                ShortRequests requests = new ShortRequests(node);
                Dictionary[requests.Type] = requests;
            }
        }

        public class ShortRequests
        {
            public readonly List<int> Alliances = new List<int>();

            public ShortRequests(JSONNode data)
            {
                Type = (MessageType)data["tp"].AsInt;
                foreach (JSONNode id in data["als"].AsArray)
                    Alliances.Add(id.AsInt);
            }

            public MessageType Type { get; private set; }
        }
    }
}
