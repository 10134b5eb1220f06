/*
 * Battle report parsed from a mail node. The reinforcing and extra attacking parties are built
 * eagerly into lists in the constructor. Type, result, location, the main attacker and defender,
 * and resources are read lazily from their keys. Each list entry is built from the "prt" child of
 * its array element.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using SimpleJson;

namespace Data
{
    public class BattleMailData : BaseData
    {
        public readonly List<BattlePartyData> Attackers = new List<BattlePartyData>();
        public readonly List<BattlePartyData> Reinforces = new List<BattlePartyData>();

        public BattleMailData(JSONNode data) : base(data)
        {
	        JSONArray reinforces = data["rnf"].AsArray;
			foreach (JSONNode r in reinforces) {
				BattlePartyData party = new BattlePartyData(r["prt"]);
			    Reinforces.Add(party);
			}
			JSONArray attackers = data["ats"].AsArray;
	        // A missing or non-array "ats" leaves Attackers empty.
	        if (attackers != null)
	            foreach (JSONNode a in attackers) {
	                BattlePartyData party = new BattlePartyData(a["prt"]);
	                Attackers.Add(party);
	            }
		}

		/// <summary>
		/// ReportMailData.IsAttackerMine compares this value with the defending types to decide the
		/// reader's side.
		/// </summary>
		public BattleMailType Type
        {
            get
            {
                return (BattleMailType)GetCachedInt("bid");
            }
        }

        public BattleResultType ResultType
        {
            get
            {
                return (BattleResultType)GetCachedInt("rid");
            }
        }

        public LocationData Location
        {
            get
            {
                return GetCached<LocationData>("lcn");
            }
        }

        /// <summary>
        /// The single party under "atc", separate from the Attackers list filled in the
        /// constructor.
        /// </summary>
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

        public BattleResourceData Resources
        {
            get
            {
                return GetCached<BattleResourceData>("rss");
            }
        }
    }
}
