using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using SimpleJson;

namespace DictionaryInfo
{
    /// <summary>
    /// Item definition: what it is, how it is sold and, for a chest, the items inside.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// Items a chest holds: item id to count. Empty for other items.
        /// </summary>
        public readonly Dictionary<int, int> ChestItems = new Dictionary<int, int>();

        public Item(JSONNode data)
        {
            Id = data["_id"].AsInt;
            // The name comes from localisation by id, not from the JSON.
            Name = (string)Language.Items.Name[Id];
            Type = (ItemType)data["itemType"].AsInt;
            ItemGroup = (ItemGroup)data["itemGroup"].AsInt;
            AccessType = (ItemAccessTypes)data["accessType"].AsInt;
            IconURL = data["icon"].Value;
            SortId = data["sortId"].AsInt;
            Value = data["value"].AsInt;
            RealMoney = data["price"].AsInt;
            LoyaltyPoints = data["loyaltyPoints"].AsInt;
            ValourPoints = data["valourPoints"].AsInt;
            IsUseShop = data["isUseShop"].AsBool;

            foreach (JSONNode node in data["chestItems"].AsArray)
                ChestItems[node["k"].AsInt] = node["v"].AsInt;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public ItemType Type { get; private set; }

        public ItemGroup ItemGroup { get; private set; }

        public ItemAccessTypes AccessType { get; private set; }

        public string IconURL { get; private set; }

        public int SortId { get; private set; }

        /// <summary>
        /// What one item gives: seconds of a speed-up, an amount of a resource, xp…
        /// </summary>
        public int Value { get; private set; }

        /// <summary>
        /// Price in gold.
        /// </summary>
        public int RealMoney { get; private set; }

        public int LoyaltyPoints { get; private set; }

        public int ValourPoints { get; private set; }

        public bool IsUseShop { get; private set; }

        /// <summary>
        /// Sold in the clan store catalogue.
        /// </summary>
        public bool IsInAllianceCatalog
        {
            get { return AccessType == ItemAccessTypes.Alliance; }
        }

        public override string ToString()
        {
            return string.Format("Item: id={0}, type={1}, group={2}", Id, Type, ItemGroup);
        }
    }
}
