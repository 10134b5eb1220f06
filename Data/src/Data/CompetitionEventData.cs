/*
 * Collects the competitions listed under "evn" in a socket event, passing each one the event's
 * receive time so that its timer counts from arrival.
 */
using System.Collections.Generic;
using SimpleJson;
using Server;

namespace Data
{
    public class CompetitionEventData
    {
        public readonly List<CompetitionData> Events = new List<CompetitionData>();

        public CompetitionEventData(SocketEventData data)
        {
            JSONArray events = data.GetArray("evn");
            // No "evn" array leaves Events empty.
            if (events == null)
                return;

            foreach (var jsonNode in events)
            {
                Events.Add(new CompetitionData(jsonNode, data.ReceiveTime));
            }
        }
    }
}
