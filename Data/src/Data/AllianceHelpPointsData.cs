using System;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// The user's loyalty and valor points from helping; the timer runs until they reset.
    /// </summary>
    public class AllianceHelpPointsData : TimerData
    {
        public AllianceHelpPointsData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public float Loyalty => GetCachedFloat("lp");
        public float Valor => GetCachedFloat("vp");
    }
}
