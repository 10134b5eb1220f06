/*
 * Reads one award entry: its id, an integer probability, and one AwardBase per element of
 * "presents". Each AwardBase is built by AwardBase.Create and kept in array order.
 */
using System.Collections.Generic;
using SimpleJson;

namespace DictionaryInfo
{
    public class Award
    {
        public readonly List<AwardBase> List = new List<AwardBase>();

        public Award(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Probability = data["probability"].AsInt;

            JSONArray awards = data["presents"].AsArray;
            foreach (JSONNode award in awards)
            {
                List.Add(AwardBase.Create(award));
            }
        }

        public int Id { get; private set; }

        public int Probability { get; private set; }
    }
}
