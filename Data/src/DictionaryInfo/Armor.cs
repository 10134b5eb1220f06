/*
 * Describes one armor item from dictionary JSON. The constructor reads scalar fields, groups
 * boosts by character type, counts craft materials, and takes resource and money prices from the
 * obtains container. The two lookup methods then scan the boost groups by material class.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    public class Armor
    {
        public readonly Dictionary<MaterialType, MaterialSimplePrice> MaterialSimplePrices = new Dictionary<MaterialType, MaterialSimplePrice>();
        public readonly Dictionary<CharacterType, List<MaterialBoost>> MaterialBoosts = new Dictionary<CharacterType, List<MaterialBoost>>();

        public Armor(JSONNode data)
        {
            Id = data["_id"].AsInt;
            // The name is looked up in the localized armor names by id, so Id must be set first.
            Name = (string)Language.Armors.Armors_Name[Id];
            IconURL = data["icon"].Value;
            Price = data["price"].AsFloat;
            ProtectionType = (ProtectionType) data["protectionType"].AsInt;
            MaterialClass = (MaterialClassType) data["materialClassType"].AsInt;
            MinHeroLevel = data["minHeroLevel"].AsInt;
            Accessory = data["accessory"].AsInt;
            Enabled = data["enabled"].AsBool;
            // Time is read from the first entry of obtainsContainer.obtains.
            Time = data["obtainsContainer"]["obtains"][0]["time"].AsInt;

            JSONArray boosts = data["boosts"].AsArray;
            for (int i = 0, count = boosts.Count; i < count; i++)
            {
                JSONNode node = boosts[i];
                MaterialBoost materialBoost = new MaterialBoost(node);
                // Boosts are grouped into one list per character type, and the list is created the
                // first time a type appears.
                if (!MaterialBoosts.ContainsKey(materialBoost.Type))
                {
                    MaterialBoosts.Add(materialBoost.Type, new List<MaterialBoost>());
                }

                MaterialBoosts[materialBoost.Type].Add(materialBoost);
            }

            boosts = data["craftMaterials"].AsArray;
            for (int i = 0, count = boosts.Count; i < count; i++)
            {
                JSONNode node = boosts[i];
                MaterialSimplePrice materialSimplePrice = new MaterialSimplePrice(node);
                // The first entry for a material stores its price object. Each later entry for the
                // same material adds one to that stored Value instead of adding its own value. For
                // example, three entries of one material, each with value 5, leave Value at 5+1+1
                // = 7.
                if (!MaterialSimplePrices.ContainsKey(materialSimplePrice.MaterialType))
                {
                    MaterialSimplePrices[materialSimplePrice.MaterialType] = materialSimplePrice;
                }
                else
                {
                    MaterialSimplePrices[materialSimplePrice.MaterialType].Value++;                        
                }

            }
            // Second obtain entry: a resource price sets ResourcePrice and a money price sets
            // MoneyPrice. A later price of the same kind overwrites an earlier one.
            JSONArray resources = data["obtainsContainer"]["obtains"][1]["prices"].AsArray;
            for (int i = 0, count = resources.Count; i < count; i++)
            {
                JSONNode node = resources[i];
                PriceType priceType = (PriceType) node["type"].AsInt;
                switch (priceType)
                {
                    case PriceType.Resource:
                        ResourcePrice = new ResourcePrice(node);
                        break;
                    case PriceType.Money:
                        MoneyPrice = new MoneyPrice(node);
                        break;
                }
            }

            // The first obtain entry is read after the second. Any resource price here replaces
            // the one taken from entry 1, and money prices here are ignored.
            resources = data["obtainsContainer"]["obtains"][0]["prices"].AsArray;
            for (int i = 0; i < resources.Count; i++)
            {
                JSONNode node = resources[i];
                PriceType priceType = (PriceType) node["type"].AsInt;
                switch (priceType)
                {
                    case PriceType.Resource:
                        ResourcePrice = new ResourcePrice(node);
                        break;
                    default:
                        break;
                }
            }
            // The whole container is also parsed into an Obtains object.
            Obtains = DictionaryInfo.Obtains.Parse(data, "obtainsContainer");
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public string IconURL { get; private set; }

        public ProtectionType ProtectionType { get; private set; }

        public MaterialClassType MaterialClass { get; private set; }

        public int MinHeroLevel { get; private set; }

        public int Accessory { get; private set; }

        public bool Enabled { get; private set; }

        public float Time { get; private set; }

        public float Price { get; private set; }

        public ResourcePrice ResourcePrice { get; private set; }

        public MoneyPrice MoneyPrice { get; private set; }

        public Obtains Obtains { get; private set; }

        /// <summary>
        /// Lazily yields each boost, across all character types, whose material class matches. The
        /// order follows dictionary enumeration.
        /// </summary>
        public IEnumerable<MaterialBoost> GetBoostsByMaterialClassType(MaterialClassType classType)
        {
            foreach (var materialBoostse in MaterialBoosts)
            {
                foreach (MaterialBoost materialBoost in materialBoostse.Value)
                {
                    if (materialBoost.ClassType == classType)
                        yield return materialBoost;
                }
            }
        }

        /// <summary>
        /// Returns the value of the first boost that matches both the class and the character type,
        /// or 0 when none matches. It scans every group instead of indexing MaterialBoosts by
        /// character type.
        /// </summary>
        public float GetBoostsValue(MaterialClassType classType, CharacterType characterType)
        {
            foreach (var materialBoostse in MaterialBoosts)
            {
                foreach (MaterialBoost materialBoost in materialBoostse.Value)
                {
                    if (classType != materialBoost.ClassType || characterType != materialBoost.Type)
                        continue;
                    return materialBoost.Value;
                }                
            }
            return 0;
        }
    }
}
