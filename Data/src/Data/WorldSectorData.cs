/*
 * Reads one world sector from a socket event: sector coordinates, kingdom id, and one location per
 * element of the "cs" array.
 */
using System.Collections.Generic;
using Server;

namespace Data
{
    public class WorldSectorData
    {
        public int X;
        public int Y;
        public int KingdomId;
        public readonly List<LocationData> Locations = new List<LocationData>(32);

        public WorldSectorData(SocketEventData data)
        {
            X = data.GetInt("sx");
            Y = data.GetInt("sy");
            KingdomId = data.GetInt("kid");

            SimpleJson.JSONArray locations = data.GetArray("cs");
            // Without a "cs" array the sector keeps an empty location list.
            if(locations == null) return;

            for(int i = 0; i < locations.Count; i ++)
            {
                Locations.Add(new LocationData(locations[i]));
            }
        }
    }
}
