// Plain stand-in for the game's server: the city's name, place, skin, resources and population (client's
// CityPlugin, and ItemPlugin's skin command).
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class CityHandlers
    {
        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                events.Add(Name(u));
                events.Add(Position(u));
                events.Add(Skin(u));
                events.Add(u.ResourcesEvent(now));
                events.Add(new JsonObject
                {
                    ["e"] = "pop.upd", ["cid"] = UserState.CityId,
                    ["ppl"] = new JsonObject { ["i"] = u.Idle, ["w"] = u.Workers, ["p"] = u.Population }
                });
            });
            s.On("act.ctr", Rename);
            s.On("act.ctp", Relocate);
            s.On("act.ctk", Relocate);
            s.On("act.cts", ApplySkin);
        }

        private static JsonObject Name(UserState u)
        {
            return new JsonObject { ["e"] = "cty.nam", ["cid"] = UserState.CityId, ["n"] = u.CityName };
        }

        private static JsonObject Position(UserState u)
        {
            return new JsonObject { ["e"] = "cty.cod", ["cid"] = UserState.CityId, ["x"] = u.X, ["y"] = u.Y, ["kid"] = u.KingdomId };
        }

        private static JsonObject Skin(UserState u)
        {
            return new JsonObject { ["e"] = "cty.csi", ["cid"] = UserState.CityId, ["csi"] = u.SkinId };
        }

        /// <summary>
        /// The dictionary's city rename (12) and city move (9) items and their money prices.
        /// </summary>
        private const int RenameItem = 12;
        private static readonly int RenamePrice = ItemHandlers.Price(RenameItem);
        private const int MoveItem = 9;
        private const int NewcomerMoveItem = 42;
        private static readonly int MovePrice = ItemHandlers.Price(MoveItem);

        /// <summary>
        /// Paid with money when "m" is set, else with one of the item.
        /// </summary>
        private static bool PayItem(Context c, int item, int price)
        {
            return c.Flag("m") ? UserHandlers.PayMoney(c, price) : ItemHandlers.Use(c, item);
        }

        private static void Rename(Context c)
        {
            if (!PayItem(c, RenameItem, RenamePrice))
                return;
            c.User.CityName = c.Str("n") ?? c.User.CityName;
            c.Events.Add(Name(c.User));
            c.Events.Add(c.User.ProfileEvent());
        }

        /// <summary>
        /// act.ctp (paid with money or the city move item) and act.ctk (the newcomer's move to the kingdom
        /// "kid", with the newcomer's move item) both move the city to lx, ly.
        /// </summary>
        private static void Relocate(Context c)
        {
            if (c.Request["kid"] == null ? !PayItem(c, MoveItem, MovePrice) : !ItemHandlers.Use(c, NewcomerMoveItem))
                return;
            int x = c.User.X, y = c.User.Y, kid = c.User.KingdomId;
            c.User.X = c.Int("lx");
            c.User.Y = c.Int("ly");
            if (c.Request["kid"] != null)
                c.User.KingdomId = c.Int("kid");
            c.Events.Add(Position(c.User));
            c.Events.Add(c.User.ProfileEvent());
            // Who watches the old or the new place sees the city leave and arrive.
            KingdomHandlers.Notify(c.Server, c.Server.World.At(c.Server, x, y, kid));
            KingdomHandlers.Notify(c.Server, c.Server.World.At(c.Server, c.User.X, c.User.Y, c.User.KingdomId));
        }

        private static void ApplySkin(Context c)
        {
            c.User.SkinId = c.Int("sid");
            c.Events.Add(Skin(c.User));
        }
    }
}
