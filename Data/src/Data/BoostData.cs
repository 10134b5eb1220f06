/*
 * Timed boost read from JSON: its type from "bid", a value, and the id of the item behind it, each
 * 0 when the key is absent.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using System;

namespace Data
{
    public class BoostData : TimerData
    {
        public BoostData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        public BoostType Id
        {
		    get { return ( BoostType ) GetCachedInt("bid"); }
        }

        public int Value
        {
            get { return GetCachedInt("v"); }
        }

		public int BoostItemId
		{
		    get { return GetCachedInt("iid"); }
		}
	}
}
