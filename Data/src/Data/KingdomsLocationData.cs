/*
 * Socket event payload holding a kingdom id, four bounds read from "x1", "x2", "y1" and "y2", and
 * the LocationData entries under "cs".
 */
using System.Collections.Generic;
using SimpleJson;
using Server;

namespace Data
{
    public class KingdomsLocationData
    {
        public readonly List<LocationData> Locations = new List<LocationData>(32);
        public int KingdomId;
        public int X1, X2, Y1, Y2;

        public KingdomsLocationData(SocketEventData data)
        {
            KingdomId = data.GetInt("kid");
            X1 = data.GetInt("x1");
            X2 = data.GetInt("x2");
            Y1 = data.GetInt("y1");
            Y2 = data.GetInt("y2");
            JSONArray locationNodes = data.GetArray("cs");
            // The bounds are read first, so they stay set even when "cs" is absent and Locations
            // stays empty.
            if (locationNodes == null)
                return;
            for (int i = 0; i < locationNodes.Count; i++)
            {
                Locations.Add(new LocationData(locationNodes[i]));
            }
        }
    }
}
