using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Battle reports of the alliance sent in the "mal" array of a socket event.
    /// </summary>
    public class AllianceBattleMailEventData
    {
        public readonly List<ReportMailData> List = new List<ReportMailData>();

        public AllianceBattleMailEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("mal");
            // Without a "mal" array the list stays empty.
            if (array == null)
                return;

            foreach (var item in array)
                List.Add(new ReportMailData(item, true));
        }
    }
}
