using System;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace Data
{
    /// <summary>
    /// A call for help from an alliance member on a building or research in progress; the timer is
    /// the time left on that work.
    /// </summary>
    public class AllianceHelpRequestData : TimerData
    {
        public AllianceHelpRequestData(JSONNode data, DateTime receiveTime) : base(data, receiveTime)
        {
        }

        public int RequestId => GetCachedInt("hid");
        public HelpType Type => (HelpType)GetCachedInt("tp");
        public UserData User => GetCached<UserData>("usr");
        public int ProcessKey => GetCachedInt("pk");
        public override int CityId { get => GetCachedInt("cid"); set { } }
        public int BuildingId => GetCachedInt("bid");
        public ResearchType ResearchType => (ResearchType)GetCachedInt("rt");
        public int Level => GetCachedInt("l");
        public int HelpersCount => GetCachedInt("hc");
        public int MaxHelpers => GetCachedInt("mh");

        public void UpdateHelpPoints(int helpersCount)
        {
            SetCached("hc", helpersCount);
        }
    }
}
