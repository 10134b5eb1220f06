// Plain stand-in for the game's server: the user's items, { "iid": item id, "c": count } in "itm" (client's
// ItemPlugin). Using an item takes it away and gives its effect (Shop.cs).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class ItemHandlers
    {
        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var list = new JsonArray();
                foreach (var p in u.Items)
                    list.Add(Item(p.Key, p.Value));
                events.Add(new JsonObject { ["e"] = "itm.add", ["itm"] = list });
            });
            s.On("act.itb", Buy);
            s.On("act.itu", c =>
            {
                if (!Use(c, c.Int("iid")))
                    return;
                HeroHandlers.ItemUsed(c, c.Int("iid"));
                ResearchHandlers.ItemUsed(c, c.Int("iid"));
                BuildingHandlers.ItemUsed(c, c.Int("iid"));
                ShopHandlers.Apply(c, c.Int("iid"));
            });
        }

        private static JsonObject Item(int id, int count)
        {
            return new JsonObject { ["iid"] = id, ["c"] = count };
        }

        /// <summary>
        /// Money price of each item, as the "price" of the client's dictionary; others cost StartData.MoneyPrice.
        /// </summary>
        private static readonly Dictionary<int, int> Prices = new Dictionary<int, int>
        {
            { 2, 10 }, { 9, 100 }, { 10, 50 }, { 11, 50 }, { 12, 50 }, { 22, 20 }, { 24, 5 }, { 25, 5 }, { 26, 5 }, { 27, 5 },
            { 100, 1 }, { 101, 3 }, { 102, 30 }, { 103, 40 }, { 50, 50 }, { 51, 50 }, { 14, 50 }, { 39, 50 }, { 110, 15 }, { 120, 50 }, { 121, 25 }
        };

        /// <summary>
        /// One more of "iid" for its money price.
        /// </summary>
        private static void Buy(Context c)
        {
            int id = c.Int("iid");
            int price;
            if (!UserHandlers.PayMoney(c, Prices.TryGetValue(id, out price) ? price : StartData.MoneyPrice))
                return;
            int have;
            c.User.Items.TryGetValue(id, out have);
            c.User.Items[id] = have + 1;
            c.Send(have == 0 ? "itm.add" : "itm.upd")["itm"] = new JsonArray(Item(id, have + 1));
        }

        /// <summary>
        /// Takes one of the item (none asked for: 0 or less); UserError.ItemNotEnough (107) when there is
        /// none. Also used by the speed-up commands that name an item in "iid".
        /// </summary>
        public static bool Use(Context c, int id)
        {
            if (id <= 0)
                return true;
            int have;
            if (!c.User.Items.TryGetValue(id, out have) || have <= 0)
            {
                c.Error(107);
                return false;
            }
            if (have > 1)
            {
                c.User.Items[id] = have - 1;
                c.Send("itm.upd")["itm"] = new JsonArray(Item(id, have - 1));
            }
            else
            {
                c.User.Items.Remove(id);
                c.Send("itm.del")["itm"] = new JsonArray(Item(id, 0));
            }
            return true;
        }
    }
}
