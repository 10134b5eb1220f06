/*
 * Holds one unit's dictionary definition. The constructor reads identity, classification, stats,
 * upkeep, art paths and rewards from JSON. It takes the localized name from the language table and
 * parses two Obtains sets. RecoveryUnitObtainsData later reads LazaretCosts.Virtual.Prices, and
 * UnitAward uses RoundUcon as its icon.
 */
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;
namespace DictionaryInfo
{
    public class Unit
    {
        public Unit(JSONNode data)
        {
            Id = (UnitId)data["unitId"].AsInt;
            // The name is not read from the JSON. It comes from the language table, indexed by the
            // unit id's integer value, so Id must be set first.
            Name = (string)Language.Units.Name[(int)Id];
            Class = (UnitClass)data["unitClass"].AsInt;
            Type = (UnitType)data["unitType"].AsInt;
            Accessory = (UnitAccessory)data["accessory"].AsInt;
            Tier = (UnitTier)data["tier"].AsInt;
            SortId = data["sortId"].AsInt;
            CityType = (CityType)data["cityType"].AsInt;
            UpkeepResourceType = (ResourceType)data["upkeepResourceType"].AsInt;
            Upkeep = data["upkeep"].AsFloat;
            // The base stats are floats. The client-side versions below come from separate keys
            // and are ints, except SpeedClient, which is a float.
            Attack = data["attack"].AsFloat;
            Health = data["health"].AsFloat;
            Defence = data["defence"].AsFloat;
            Capacity = data["capacity"].AsFloat;
            Speed = data["speed"].AsFloat;
            AttackClient = data["attackClient"].AsInt;
            HealthClient = data["healthClient"].AsInt;
            // The JSON key is spelled defenseClient, while the property and the defence key use
            // another spelling.
            DefenceClient = data["defenseClient"].AsInt;
            SpeedClient = data["speedClient"].AsFloat;
            Skin = (string)data["skin"];
            Icon = (string)data["icon"];
            // The round_icon key fills the RoundUcon property that UnitAward uses.
            RoundUcon = (string)data["round_icon"];
            Xp = data["xp"].AsInt;
            Power = data["power"].AsInt;

            // With no key argument, Parse looks under obtainsContainer and falls back to a
            // top-level obtains array.
            Obtains = Obtains.Parse(data);
            // Parse looks under lazaretCosts first but keeps the same top-level obtains fallback.
            // A unit without lazaretCosts can therefore get the same conditions as Obtains.
            LazaretCosts = Obtains.Parse(data, "lazaretCosts");
        }

        public UnitId Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public UnitClass Class
        {
            get;
            private set;
        }

        public UnitType Type
        {
            get;
            private set;
        }

        public UnitAccessory Accessory
        {
            get;
            private set;
        }

        public UnitTier Tier
        {
            get;
            private set;
        }

        public int SortId
        {
            get;
            private set;
        }

        public CityType CityType
        {
            get;
            private set;
        }

        public ResourceType UpkeepResourceType
        {
            get;
            private set;
        }

        public float Upkeep
        {
            get;
            private set;
        }

        public float Attack
        {
            get;
            private set;
        }

        public int AttackClient
        {
            get;
            private set;
        }

        public float Health
        {
            get;
            private set;
        }

        public int HealthClient
        {
            get;
            private set;
        }

        public float Defence
        {
            get;
            private set;
        }

        public int DefenceClient
        {
            get;
            private set;
        }

        public float Capacity
        {
            get;
            private set;
        }

        public float Speed
        {
            get;
            private set;
        }

        public float SpeedClient
        {
            get;
            private set;
        }

        public string Skin
        {
            get;
            private set;
        }

        public string Icon
        {
            get;
            private set;
        }

        public string RoundUcon
        {
            get;
            private set;
        }

        public int Xp
        {
            get;
            private set;
        }

        public int Power
        {
            get;
            private set;
        }

        public Obtains Obtains
        {
            get;
            private set;
        }

        /// <summary>
        /// Like Obtains, this is null when Parse finds no array, so the chain
        /// RecoveryUnitObtainsData follows depends on it being present.
        /// </summary>
        public Obtains LazaretCosts
        {
            get;
            private set;
        }
    }
}
