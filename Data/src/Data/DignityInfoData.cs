/*
 * Timer data for one dignity: its id, state, end times and holder, with the timer keyed by the
 * dignity id. DignityInfoEventData treats the whole JSON node as an array and builds one entry per
 * element, all with the same receive time.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using SimpleJson;
using System.Collections.Generic;

namespace Data
{
    public class DignityInfoData : TimerData
    {
        public DignityInfoData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        public int DignityId
        {
            get { return GetCachedInt("did"); }
        }

        public DignityState DignityState
        {
            get { return (DignityState)GetCachedInt("pkk"); }
        }

        public int DignityEndTime
        {
            get { return GetCachedInt("st"); }
        }

        public int UserDignityEndTime
        {
            get { return GetCachedInt("t"); }
        }

        public int UserDignityTotalTime
        {
            get{ return GetCachedInt("S"); }
        }

        public UserData User
        {
            get { return this.GetCached<UserData>("usr"); }
        }

        public override int TimerKey
        {
            get { return DignityId; }
        }

        public int DignityLeftSeconds
        {
            // Subtracts the current Unix time in UTC seconds from "st". With an end of 1000 and
            // now at 940 the result is 60, and it goes negative once the end has passed.
            get { return DignityEndTime - ( int )( DateTime.UtcNow - new DateTime( 1970, 1, 1 ) ).TotalSeconds; }
        }
    }

    public class DignityInfoEventData : BaseData
    {
        public readonly List<DignityInfoData> List = new List<DignityInfoData>();

        public DignityInfoEventData( JSONNode data, DateTime recieveTime )
            : base( data )
        {
            var array = data.AsArray;
            if( array == null )
                return;

            foreach( var node in array)
            {
                List.Add( new DignityInfoData( node, recieveTime ) );
            }
        }
    }
}
