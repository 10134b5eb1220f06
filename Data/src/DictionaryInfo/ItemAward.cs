/*
 * Item award: the count key becomes Value and itemId becomes Id. The same Id indexes both the
 * localized item names and the game dictionary's items, where the icon URL comes from.
 */
using SimpleJson;

namespace DictionaryInfo
{
    public class ItemAward : AwardBase
    {
        public ItemAward(JSONNode data)
            : base(data, "count")
        {
            Id = data["itemId"].AsInt;
        }

        public int Id
        {
            get;
            private set;
        }

        public override string GetLocalizedDescription()
        {
            return (string)Language.Items.Name[Id];
        }

        public override string GetIconPath()
        {
            return Core.Game.Dictionary.Items[Id].IconURL;
        }
    }
}
