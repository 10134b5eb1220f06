/*
 * Describes one kingdom: the id and map point are read eagerly in the constructor, and the
 * remaining fields lazily from keys. GetSkin looks the kingdom up through KingdomHelper by
 * KingdomId.
 */
using System;
using SimpleJson;

namespace Data
{
    public class KingdomData : BaseData
    {
        public int SkinId
        {
            get
            {
                return GetCachedInt("sid");
            }
        }

        public int LocationsCount
        {
            get
            {
                return GetCachedInt("cts");
            }
        }

        public string Name
        {
            get
            {
                return GetCachedString("n");
            }
        }


        public int WonderType
        {
            get
            {
                return GetCachedInt("wid");
            }
        }

        public UserData King
        {
            get
            {
                return GetCached<UserData>("usr");
            }
        }

        public DateTime Registered
        {
            get
            {
                // "r" holds Unix seconds, which are passed to Helper.UnixTimeToLocal.
                return Helper.UnixTimeToLocal(GetCachedUInt("r"));
            }
        }

        public int KingdomId;
        public Point Point;

        public KingdomData(JSONNode data) : base(data)
        {
            KingdomId = data["kid"].AsInt;
            // The third Point coordinate is set to 0 here, whereas LocationData puts the kingdom
            // id there.
            Point = new Point(data["x"].AsInt, data["y"].AsInt, 0);
        }

        public KingdomHelper.KingdomInfo GetSkin()
        {
            // Looks up by KingdomId, not by the SkinId read from "sid".
            return KingdomHelper.GetKingdom(KingdomId);
        }
    }
}
