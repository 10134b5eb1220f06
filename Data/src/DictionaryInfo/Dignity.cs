/*
 * Builds a title from one dictionary JSON node: the id and image, then each entry of the boosts
 * array parsed into a VipLevelBoostData and keyed by its boost type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// A title the alliance leader can give, with the boosts it brings.
    /// </summary>
    public class Dignity
    {
        public readonly Dictionary<BoostType, VipLevelBoostData> Boosts = new Dictionary<BoostType, VipLevelBoostData>();

        public Dignity(JSONNode data)
        {
            Id = data["_id"].AsInt;
            Image = data["image"].Value;

            foreach (JSONNode node in data["boosts"].AsArray)
            {
                VipLevelBoostData boost = new VipLevelBoostData(node);
                // Indexer assignment means a repeated boost type keeps the last entry instead of
                // throwing.
                Boosts[boost.BoostType] = boost;
            }
        }

        public int Id { get; private set; }

        public string Image { get; private set; }
    }
}
