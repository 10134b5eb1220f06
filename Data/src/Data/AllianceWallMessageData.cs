using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A message on the alliance wall; the date is sent in Unix seconds (UTC).
    /// </summary>
    public class AllianceWallMessageData : BaseData
    {
        public AllianceWallMessageData(JSONNode data) : base(data)
        {
        }

        public int Key => GetCachedInt("wkk");
        public string Message => GetCachedString("m");
        public UserData User => GetCached<UserData>("usr");
        public DateTime Date => DateTimeOffset.FromUnixTimeSeconds(GetCachedUInt("dt")).UtcDateTime;
    }
}
