/*
 * Builds unit entries from either a socket event or a raw node plus receive time. Both
 * constructors share Process, which reads the city id and stamps it on every unit.
 */
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public class UnitEventData
    {
        public readonly List<UnitData> List = new List<UnitData>();

        public UnitEventData(SocketEventData data)
        {
            Process(data.Data, data.ReceiveTime);
        }

        public UnitEventData(JSONNode data, DateTime receiveTime)
        {
            Process(data, receiveTime);
        }

        public int CityId { get; private set; }

        private void Process(JSONNode data, DateTime receiveTime)
        {
            CityId = data["cid"].AsInt;
            // Prefers the "unt" array and falls back to "utq"; with neither key present the list
            // stays empty.
            var array = data.ContainsKey("unt") ? data["unt"].AsArray : null;
            if (array == null)
            {
                array = data.ContainsKey("utq") ? data["utq"].AsArray : null;
            }
            if (array == null)
                return;

            foreach (JSONNode node in array)
            {
                var unit = new UnitData(node, receiveTime) {CityId = CityId};
                List.Add(unit);
            }
        }
    }
}
