using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// Statistics of an alliance: "sts" holds pairs of statistic type ("k") and value ("v").
    /// </summary>
    public class AllianceStatisticsData : BaseData
    {
        public readonly Dictionary<AllianceStatisticsType, float> Statistics = new Dictionary<AllianceStatisticsType, float>();

        public AllianceStatisticsData(JSONNode data) : base(data)
        {
            foreach (JSONNode node in data["sts"].AsArray)
                Statistics[(AllianceStatisticsType)node["k"].AsInt] = node["v"].AsFloat;
        }
    }
}
