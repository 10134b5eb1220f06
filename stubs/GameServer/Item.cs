// Plain stand-in for the game's server: the user's items, { "iid": item id, "c": count } in "itm" (client's
// ItemPlugin). Using an item only takes it away; its effect is no part of this stand-in.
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
            s.On("act.itu", c => Use(c, c.Int("iid")));
        }

        private static JsonObject Item(int id, int count)
        {
            return new JsonObject { ["iid"] = id, ["c"] = count };
        }

        /// <summary>
        /// One more of "iid" for the money price.
        /// </summary>
        private static void Buy(Context c)
        {
            if (!UserHandlers.PayMoney(c, StartData.MoneyPrice))
                return;
            int id = c.Int("iid");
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
