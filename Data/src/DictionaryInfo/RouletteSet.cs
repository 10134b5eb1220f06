/*
 * A roulette set: reads its id, free flag and probability. It then builds a RouletteAward from
 * each awards entry and indexes it by that award's Id.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class RouletteSet
    {
        public readonly Dictionary<int, RouletteAward> Awards = new Dictionary<int, RouletteAward>();

        public RouletteSet(JSONNode data)
        {
            Id = data["_id"].AsInt;
            IsFree = data["isFree"].AsBool;
            Probability = data["probability"].AsInt;

            var awards = data["awards"].AsArray;

            foreach (JSONNode award in awards)
            {
                var rouletteAward = new RouletteAward(award);
                // Awards that share an Id overwrite one another, and the last one in the array is
                // kept.
                Awards[rouletteAward.Id] = rouletteAward;
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public bool IsFree
        {
            get;
            private set;
        }

        public int Probability
        {
            get;
            private set;
        }
    }
}
