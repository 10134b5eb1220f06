/*
 * Item price: the base reads type and value, then this reads itemId and reads value into Value a
 * second time. ToString passes null when the dictionary lacks the item, and string.Format prints
 * that slot empty.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class ItemPrice : PriceBase
    {
        public ItemPrice(JSONNode data)
            : base(data)
        {
            ItemId = data["itemId"].AsInt;
            Value = data["value"].AsInt;
        }

        public int ItemId
        {
            get;
            protected set;
        }

        public override string ToString()
        {
            return string.Format("{0} items of {1}: {2}",
                Value, ItemId, Core.Game.Dictionary.Items.ContainsKey(ItemId) ? Core.Game.Dictionary.Items[ItemId].ToString() : null);
        }
    }
}
