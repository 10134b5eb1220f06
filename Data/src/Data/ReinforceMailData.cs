/*
 * Reinforcement report read lazily from a mail node: a key, type and group ids, an unread value
 * under "u", a time, a direction, and the sending and receiving parties. Nothing is parsed in the
 * constructor, so each field is read only when its getter is called.
 */
using System;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class ReinforceMailData : BaseData
    {
        public int Key
        {
            get
            {
                return GetCachedInt("mkk");
            }
        }

        public int Type
        {
            get
            {
                return GetCachedInt("tid");
            }
        }

        public int GroupId
        {
            get
            {
                return GetCachedInt("gid");
            }
        }

        public int Unread
        {
            get
            {
                return GetCachedInt("u");
            }
        }

        public uint Time
        {
            get
            {
                // "tm" is read as an unsigned integer, unlike the other numeric fields.
                return GetCachedUInt("tm");
            }
        }

        public ReinforceDirection Direction
        {
            get
            {
                // The cast does not check the value, so numbers outside ReinforceDirection pass
                // through as they are.
                return (ReinforceDirection)GetCachedInt("did");
            }
        }

        public BattlePartyData Sender
        {
            get
            {
                return GetCached<BattlePartyData>("snd");
            }
        }

        public BattlePartyData Receiver
        {
            get
            {
                return GetCached<BattlePartyData>("rcv");
            }
        }
        public ReinforceMailData(JSONNode data) : base(data)
        {
        }
    }
}
