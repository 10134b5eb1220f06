/*
 * Shared base for failure reports, exposing the attacking party under "atc" and the defending
 * party under "def"; subclasses add a reason from "fid".
 */
using SimpleJson;

namespace Data
{
    public class FailMailData : BaseData
    {
        public BattlePartyData Attacker
        {
            get
            {
                return GetCached<BattlePartyData>("atc");
            }
        }

        public BattlePartyData Defender
        {
            get
            {
                return GetCached<BattlePartyData>("def");
            }
        }

        public FailMailData(JSONNode data) : base(data)
        {
        }
    }
}
