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
        /// Money price of an item, the "price" of its row in the dictionary's "items".
        /// </summary>
        public static int Price(int id)
        {
            return Context.ToInt(GameDictionary.Find("items", "_id", id)?["price"]);
        }

        /// <summary>
        /// What an item gives, the "value" of its row (a speed-up's seconds, a hero experience item's xp).
        /// </summary>
        public static int Value(int id)
        {
            return Context.ToInt(GameDictionary.Find("items", "_id", id)?["value"]);
        }

        /// <summary>
        /// The item's money price when "m" is set (it is bought, not used), else one of the item.
        /// </summary>
        public static bool Pay(Context c, int id)
        {
            return c.Flag("m") ? UserHandlers.PayMoney(c, Price(id)) : Use(c, id);
        }

        /// <summary>
        /// Takes the value (seconds) of the speed-up item "iid" off the job's time left and finishes the job when
        /// nothing is left; false while time is left (the caller then tells the job's queue its new time).
        /// </summary>
        public static bool SpeedUp(Context c, Job job)
        {
            var seconds = System.TimeSpan.FromSeconds(Value(c.Int("iid")));
            job.Start -= seconds;
            job.End -= seconds;
            if (job.End > System.DateTime.UtcNow)
                return false;
            c.User.Complete(c.Server, job, c.Events);
            return true;
        }

        /// <summary>
        /// One more of "iid" for its money price.
        /// </summary>
        private static void Buy(Context c)
        {
            int id = c.Int("iid");
            if (UserHandlers.PayMoney(c, Price(id)))
                Give(c, id, 1);
        }

        /// <summary>
        /// Adds count of the item to the user's and tells the client (itm.add for a new one, else itm.upd).
        /// </summary>
        public static void Give(Context c, int id, int count)
        {
            Give(c.User, id, count, c.Events);
        }

        public static void Give(UserState u, int id, int count, List<JsonObject> events)
        {
            int have;
            u.Items.TryGetValue(id, out have);
            u.Items[id] = have + count;
            events.Add(new JsonObject { ["e"] = have == 0 ? "itm.add" : "itm.upd", ["itm"] = new JsonArray(Item(id, have + count)) });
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
