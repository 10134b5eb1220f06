using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A request to join an alliance or an invitation from one; the date is sent in Unix
    /// seconds (UTC).
    /// </summary>
    public class AllianceRequestData : BaseData
    {
        public AllianceRequestData(JSONNode data) : base(data)
        {
        }

        public int Key => GetCachedInt("rk");
        public MessageType Type => (MessageType)GetCachedInt("tp");
        public UserData User => GetCached<UserData>("usr");
        public AllianceData Alliance => GetCached<AllianceData>("aln");
        public DateTime Date => DateTimeOffset.FromUnixTimeSeconds(GetCachedUInt("dt")).UtcDateTime;
    }
}
