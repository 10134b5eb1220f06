using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// One line of the alliance market history: who bought (action 1) or sold which item, how many
    /// and at what price; the date is sent in Unix seconds (UTC).
    /// </summary>
    public class AllianceMarketHistoryData : BaseData
    {
        public AllianceMarketHistoryData(JSONNode data) : base(data)
        {
        }

        public int Action => GetCachedInt("a");
        public int ItemId => GetCachedInt("iid");
        public int Count => GetCachedInt("c");
        public int Price => GetCachedInt("p");
        public UserData User => GetCached<UserData>("usr");
        public DateTime Date => DateTimeOffset.FromUnixTimeSeconds(GetCachedUInt("dt")).UtcDateTime;
    }
}
