/*
 * Reads one blacklisted user from JSON: id, name, photo and description, plus location and
 * alliance objects built lazily through the cached lookup. BlacklistUserEventData collects each
 * entry of a socket event's "blk" array into a list, in array order.
 */
using Data;
using Server;
using System.Collections.Generic;
using SimpleJson;

namespace Data
{
    public class BlacklistUserData : BaseData
    {
        public BlacklistUserData(JSONNode data)
            : base(data)
        {

        }

        public int Id
        {
            get { return GetCachedInt("uid"); }
        }

        public string Name
        {
            get { return GetCachedString("n"); }
        }

        public string Photo
        {
            get { return GetCachedString("ph"); }
        }

        public string Description
        {
            get { return GetCachedString("d"); }
        }

        /// <summary>
        /// Returns null when "lcn" is absent; otherwise returns the same LocationData instance
        /// until the underlying data is updated.
        /// </summary>
        public LocationData Location
        {
            get { return this.GetCached<LocationData>("lcn"); }
        }

        public AllianceData Alliance
        {
            get { return this.GetCached<AllianceData>("aln"); }
        }
    }

    public class BlacklistUserEventData
    {
        public readonly List<BlacklistUserData> List = new List<BlacklistUserData>();

        public BlacklistUserEventData(SocketEventData data)
        {
            var array = data.GetArray("blk");
            // A missing "blk" array yields an empty list.
            if (array == null)
                return;

            foreach (var node in array)
            {
                List.Add(new BlacklistUserData(node));
            }
        }
    }
}
