/*
 * Describes a city building or building queue entry from JSON, with timer handling inherited from
 * TimerData and the timer keyed by the queue key. The static building description comes from the
 * game dictionary by id or, when the id is 0, through the building already stored under the same
 * key and city. BuildingEventData reads one socket event's list and stamps its city id on each
 * entry.
 */
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using SimpleJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    public class BuildingData : TimerData
    {
        public BuildingData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        public int Id
        {
            get { return GetCachedInt("bid"); }
        }

        public int Key
        {
            get { return GetCachedInt("bkk"); }
        }

        public int Level
        {
            get { return GetCachedInt("l"); }
        }

        public int PlacementId
        {
            get { return GetCachedInt("pid"); }
        }

        public int Rotation
        {
            get { return GetCachedInt("r"); }
        }

        public int QueueKey
        {
            get { return GetCachedInt("ckk"); }
        }

        public override int TimerKey
        {
            get { return QueueKey; }
        }

        public int DestroyKey
        {
            get { return GetCachedInt("dkk"); }
        }

        public DictionaryInfo.Building Building
        {
            get
            {
                // An id of 0 means the entry carries no building id, so the key and CityId are
                // used to reach the stored building instead; if none is found the result is null.
                if (Id != 0)
                {
                    // Returns null while the dictionary is not loaded, rather than throwing.
                    if (Core.Game.Dictionary == null || Core.Game.Dictionary.Buildings == null)
                        return null;

                    DictionaryInfo.Building building;
                    return Core.Game.Dictionary.Buildings.TryGetValue(Id, out building) ? building : null;
                }

                var buildingData = DataHelper.GetBuildingByKey(Key, CityId);
                return buildingData != null ? buildingData.Building : null;
            }
        }

        public DictionaryInfo.BuildingLevel CurrentLevelBuilding
        {
            get
            {
                var building = Building;
                if (building == null)
                    return null;

                return building.Levels.ContainsKey(Level) ? building.Levels[Level] : null;
            }
        }
    }

    public class BuildingEventData
    {
        public readonly List<BuildingData> List = new List<BuildingData>();

        public BuildingEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");
            // The first present array among "blq", "bld" and "drq" is used; the others are
            // ignored.
            var array = data.GetArray("blq");
            if (array == null)
            {
                array = data.GetArray("bld");
            }
            if (array == null)
            { 
                array = data.GetArray("drq");
            }
            if (array == null)
                return;

            foreach (var node in array)
            {
                var bd = new BuildingData(node, data.ReceiveTime) {CityId = CityId};
				List.Add(bd);
			}
        }

        public int CityId { get; private set; }
    }
}
