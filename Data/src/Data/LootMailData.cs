/*
 * Loot report read lazily from a mail node: the location under "lcn", the attacking party under
 * "atc", the resources under "rss" and a count under "ac". Unlike BattleMailData, it has no
 * defender or party lists.
 */
using SimpleJson;

namespace Data
{
    public class LootMailData : BaseData
    {
        public LocationData Location
        {
            get
            {
                return GetCached<LocationData>("lcn");
            }
        }

        public BattlePartyData Attacker
        {
            get
            {
                return GetCached<BattlePartyData>("atc");
            }
        }

        public BattleResourceData Resources
        {
            get
            {
                return GetCached<BattleResourceData>("rss");
            }
        }

        public int AttacksCount
        {
            get
            {
                return GetCachedInt("ac");
            }
        }

        public LootMailData(JSONNode data) : base(data)
        {
        }
    }
}
