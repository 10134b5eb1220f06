/*
 * Computes the resources needed to recover a number of units. The unit's virtual lazaret prices
 * are filtered down to resource prices. Each price is multiplied by the count and stored in a
 * dictionary keyed by resource type.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
namespace DictionaryInfo
{
    public class RecoveryUnitObtainsData
    {
        public RecoveryUnitObtainsData(Unit recoverUnit, int count)
        {
            Count = count;

            // With no virtual lazaret prices, Resources stays null rather than becoming an empty
            // dictionary.
            if (recoverUnit.LazaretCosts.Virtual.Prices.Count == 0)
                return;

            Resources = GetResources(recoverUnit.LazaretCosts.Virtual.Prices, count);
        }

        public Dictionary<ResourceType, int> Resources
        {
            get;
            private set;
        }

        public int Count
        {
            get;
            private set;
        }

        public static Dictionary<ResourceType, int> GetResources(List<PriceBase> prices, int count)
        {
            var resources = new Dictionary<ResourceType, int>();

            foreach (var price in prices)
            {
                if (price.Type != PriceType.Resource)
                    continue;

                // A price whose Type says Resource but whose object is not a ResourcePrice is
                // skipped by this cast check.
                var resource = price as ResourcePrice;

                if (resource == null)
                    continue;

                // A repeated resource type is logged, then overwritten below, so the last price
                // wins instead of being summed.
                if (resources.ContainsKey(resource.ResourceType))
                    Core.LogError("Same resource already exist: {0}", resource.ResourceType);

                // For example, a wood price of 30 with count 4 stores 120 under wood.
                resources[resource.ResourceType] = resource.Value * count;
            }

            return resources;
        }
    }
}
