using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Alliance market history lines sent in the "hst" array of a socket event.
    /// </summary>
    public class AllianceMarketHistoryEventData
    {
        public readonly List<AllianceMarketHistoryData> Alliances = new List<AllianceMarketHistoryData>();

        public AllianceMarketHistoryEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("hst");
            // Without a "hst" array the list stays empty.
            if (array == null)
                return;

            foreach (var item in array)
                Alliances.Add(new AllianceMarketHistoryData(item));
        }
    }
}
