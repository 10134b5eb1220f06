using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Alliance wall messages sent in the "wms" array of a socket event.
    /// </summary>
    public class AllianceWallMessageEventData
    {
        public readonly List<AllianceWallMessageData> List = new List<AllianceWallMessageData>();

        public AllianceWallMessageEventData(SocketEventData data)
        {
            JSONArray array = data.GetArray("wms");
            // Without a "wms" array the list stays empty.
            if (array == null)
                return;

            foreach (var item in array)
                List.Add(new AllianceWallMessageData(item));
        }
    }
}
