/*
 * Reads the first entry of the "dlb" array into fixed properties and exposes its activation time
 * as the timer's Time.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class DailyBonusData : TimerData
    {
        #region Proprieties

        public CityType CityType { get; private set; }

        public int DailyBonusKey { get; private set; }

        public int DailyAwardId { get; private set; }

        public int ActivateTime { get; private set; }

        public override float Time
        {
            get { return ActivateTime; }
        }

        #endregion

        #region Functions

        public DailyBonusData(JSONNode data, DateTime ReceiveTime):base(data, ReceiveTime)
        {
            var dailybonus = data["dlb"][0];
            DailyBonusKey = dailybonus["dkk"].AsInt;
            CityType = (CityType) dailybonus["cid"].AsInt;
            DailyAwardId = dailybonus["aid"].AsInt;
            ActivateTime = dailybonus["t"].AsInt;
            // Called after the properties are filled, so any timing work that reads Time sees
            // ActivateTime rather than 0.
            ProcessTime(ReceiveTime);
        }

        #endregion
    }
}
