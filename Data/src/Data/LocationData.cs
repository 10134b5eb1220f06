/*
 * Wraps one map location node. Type and the boost table are filled in the constructor, Point is
 * built once on first access, and the other fields are read lazily by key. Several getters compare
 * Unix-second values from the node with the current UTC time to give remaining time or an active
 * state. GetEmpty and GetDemo build locations from hand-written JSON for a given point.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
using Server;

namespace Data
{
    public class LocationData : BaseData
    {
        /// <summary>
        /// Set once in the constructor from "lid"; as a public field, it can be changed afterwards.
        /// </summary>
        public LocationType Type;
        private Point _point;
        public Dictionary<BoostType, BoostData> Boosts;

        public Point Point
        {
            get
            {
                // Built on first access and then reused; X, Y and Z come from "lx", "ly" and
                // "kid".
                if (_point == null)
                    _point = new Point(GetCachedInt("lx"), GetCachedInt("ly"), GetCachedInt("kid"));

                return _point;
            }
        }

        public bool IsWonder
        {
            get
            {
                // Decided by coordinates alone; the kingdom id and Type are not checked.
                return GetCachedInt("lx") == 256 && GetCachedInt("ly") == 512;
            }
        }

        public string Name
        {
            get
            {
                return GetCachedString("ln");
            }
        }

        public UserData User
        {
            get
            {
                return GetCached<UserData>("usr");
            }
        }

        public int CityId
        {
            get
            {
                return GetCachedInt("cid");
            }
        }

        public int KingdomId
        {
            get
            {
                return GetCachedInt("kid");
            }
        }

        public int MarchKey
        {
            get
            {
                return GetCachedInt("mkk");
            }
        }

        public int DignityId
        {
            get
            {
                return GetCachedInt("did");
            }
        }

        public int DignityEndTime
        {
            get
            {
                return GetCachedInt("dt");
            }
        }

        public int DignityLeftTime
        {
            get
            {
                // "dt" is an end time in Unix seconds; a negative value counts as no time left.
                if (DignityEndTime < 0)
                    return 0;

                // Example: with "dt" at 1000 and the current time at 900 seconds since 1970 UTC,
                // this returns 100; once the end has passed, the result goes negative.
                return DignityEndTime - ((int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds));
            }
        }

        public float MiningDuration
        {
            get
            {
                return GetCachedFloat("md");
            }
        }

        public float MiningSpeed
        {
            get
            {
                return GetCachedFloat("ms");
            }
        }

        public int ResourceQuantity
        {
            get
            {
                return GetCachedInt("rq");
            }
        }

        public DateTime MiningStartTime
        {
            get
            {
                string miningTime = GetCachedString("mt");
                // A missing or empty "mt" gives the default DateTime; a string that DateTime.Parse
                // cannot read throws FormatException.
                return !string.IsNullOrEmpty(miningTime) ? DateTime.Parse(miningTime) : new DateTime();
            }
        }

        public bool InFire
        {
            get
            {
                // Active while the current Unix seconds are below the time stored in "ft".
                return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds < GetCachedInt("ft");
            }
        }

        public int Level
        {
            get
            {
                // Prefers "lv" and falls back to "ll" when the node lacks it; GetDemo sets "lv".
                return GetCachedInt(Contains("lv") ? "lv" : "ll");
            }
        }

        public int Key
        {
            get
            {
                return GetCachedInt("lkk");
            }
        }

        public int RestoreTime
        {
            get
            {
                return GetCachedInt("rt");
            }
        }

        public int CitySkinId
        {
            get
            {
                return GetCachedInt("csi");
            }
        }

        public int SubType
        {
            get
            {
                return GetCachedInt("sb");
            }
        }

        public WonderLocationState WonderState
        {
            get
            {
                return (WonderLocationState)GetCachedInt("sid");
            }
        }

        public int StateTimeSeconds
        {
            get
            {
                // Seconds until the Unix time under "sts"; negative once that time has passed.
                return GetCachedInt("sts") - ((int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds));
            }
        }

        public override string ToString()
        {
            // Produces "Type lvl Level (Point)", because index 2 is Level and index 1 is Point.
            return string.Format("{0} lvl {2} ({1})", Type, Point, Level);
        }

        public static LocationData GetEmpty(Point point)
        {
            // The "lid" entry sets Type through the constructor, and the point's Z is written as
            // "kid".
            return new LocationData(JSON.Parse(
            "{\"lid\":\"1\", \"lx\":\"" + point.X + "\", \"ly\":\"" + point.Y + "\", \"kid\":\"" + point.Z + "\"}"));
        }

        public static LocationData GetDemo(Point point)
        {
            // Like GetEmpty, but with a different "lid", level 1 and fixed mining fields.
            return new LocationData(JSON.Parse(
            "{\"lid\":\"7\", \"lx\":\"" + point.X + "\", \"ly\":\"" + point.Y + "\", \"kid\":\"" + point.Z + "\", \"lv\":\"1\", \"md\":\"0\", \"mt\":\"0001-01-01T00:00:00Z\", \"ms\":\"0.0\", \"rq\":\"54000.0\", \"mid\":\"00000000-0000-0000-0000-000000000000\"}"));
        }

        public LocationData(JSONNode data) : base(data)
        {
            Type = (LocationType)GetCachedInt("lid");
            
            Boosts = new Dictionary<BoostType, BoostData>();
            // Without "bst", the dictionary stays empty.
            if (data.ContainsKey("bst"))
            {
                JSONArray boosts = data["bst"].AsArray;
                for (int i = 0; i < boosts.Count; i++)
                {
                    // Each boost gets the local parse time as its receive time; when a boost Id
                    // repeats, the last one is kept.
                    BoostData boost = new BoostData(boosts[i], DateTime.Now);
                    Boosts[boost.Id] = boost;
                }
            }
        }
    }
}
