/*
 * One roulette outcome. The constructor reads its id and probability, then turns each presents
 * entry into an award through AwardBase.Create, in array order.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class RouletteAward
    {
        public readonly List<AwardBase> List = new List<AwardBase>();

        public RouletteAward(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Probability = data["probability"].AsInt;

            var awards = data["presents"].AsArray;

            foreach (JSONNode award in awards)
            {
                // Unlike QuestBase, this adds the result with no null check, so the list can hold
                // nulls for unhandled award types.
                List.Add(AwardBase.Create(award));
            }
        }

        public int Id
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
