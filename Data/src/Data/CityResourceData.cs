using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;
using SimpleJson;
using System;
using System.Collections.Generic;

namespace Data
{
    public class CityResourceData : TimerData
    {
        /// <summary>
        /// Null until first read, which loads "v"; ProcessTime clears it to force a reload.
        /// </summary>
        private float? _value;

        public CityResourceData(JSONNode data, DateTime receiveTime)
            : base(data, receiveTime)
        {
        }

        public ResourceType Id
        {
            get { return (ResourceType) GetCachedInt("rid"); }
        }

        /// <summary>
        /// Resource gain in 1s.
        /// </summary>
        public float Gain
        {
            get { return GetCachedFloat("g"); }
        }

        /// <summary>
        /// Resource gain in 1s from core sources without other production sources. Core sources: home work on town, well.
        /// </summary>
        public float GainBase
        {
            get { return GetCachedFloat("t"); }
        }

        /// <summary>
        /// Resource gain in 1s from research production bonuses.
        /// </summary>
        public float GainResearch
        {
            get { return GetCachedFloat("r"); }
        }

        /// <summary>
        /// Resource gain in 1s from boost production bonuses.
        /// </summary>
        public float GainBoost
        {
            get { return GetCachedFloat("b"); }
        }

        /// <summary>
        /// Resource gain in 1s from wild resource loot.
        /// </summary>
        public float GainWild
        {
            get { return GetCachedFloat("w"); }
        }

        /// <summary>
        /// Resource gain in 1s from units work in building
        /// </summary>
        public float UnitsGain
        {
            get { return GetCachedFloat("u"); }
        }

        /// <summary>
        /// Resource max value.
        /// </summary>
        public int Capacity
        {
            get { return GetCachedInt("c"); }
        }

        /// <summary>
        /// Resource gain in 1h.
        /// </summary>
        public int GainHour
        {
            // For example 0.5 per second gives 1800 per hour.
            get { return Mathf.RoundToInt(Gain * 3600); }
        }

        public int UnitsGainHour
        {
            get { return Mathf.RoundToInt(UnitsGain * 3600); }
        }

        /// <summary>
        /// Resource value on current time.
        /// </summary>
        public float Value
        {
            get
            {
                if (!_value.HasValue)
                    _value = GetCachedFloat("v");

                return _value.Value;
            }
            set { _value = value; }
        }

        protected override void ProcessTime(DateTime receiveTime)
        {
            base.ProcessTime(receiveTime);

            // The projection below starts from the server value and not from the previous
            // estimate.
            _value = null;

            // When stock is already over capacity and still growing, the server value is kept as
            // it is rather than being cut down to capacity.
            if (Value > Capacity && Gain > 0)
            {
                return;
            }

            var timeSpan = DateTime.Now - ReceiveTime;
            // Projects the value forward by the time since receipt and never lets it drop below 0;
            // for example v 100, gain 2 and 10 s give 120.
            Value = Mathf.Max(Value + ((float) timeSpan.TotalSeconds)*Gain, 0);
            // The cap applies only to positive gain, so a falling value above capacity is left
            // alone.
            if (Value > Capacity && Gain > 0)
                Value = Capacity;
        }
    }

    public class CityResourceEventData
    {
        public readonly Dictionary<ResourceType, CityResourceData> Resources = new Dictionary<ResourceType, CityResourceData>();

        public CityResourceEventData(SocketEventData data)
        {
            CityId = data.GetInt("cid");

            var array = data.GetArray("rss");
            // Without an "rss" array, the whole message is read as one resource.
            if (array == null) // res timer event
            {
                var rd = new CityResourceData(data.Data, data.ReceiveTime);
                // A later entry with the same resource id replaces an earlier one.
                Resources[rd.Id] = rd;
            }
            else
            {
                foreach (var node in array)
                {
                    var rd = new CityResourceData(node, data.ReceiveTime);
                    Resources[rd.Id] = rd;
                }
            }
        }

        public int CityId { get; private set; }
    }
}
