using System.Collections.Generic;
using Server;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A page of the alliance list ("als") and how many alliances the game has ("ac").
    /// </summary>
    public class AllianceEventData
    {
        public readonly List<AllianceData> Alliances = new List<AllianceData>();

        public AllianceEventData(SocketEventData data)
        {
            AlliancesCountInGame = data.Data["ac"].AsInt;
            foreach (JSONNode node in data.Data["als"].AsArray)
                Alliances.Add(new AllianceData(node));
        }

        public int AlliancesCountInGame { get; private set; }
    }
}
