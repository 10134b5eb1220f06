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

        private static void Rename(Context c)
        {
            if (c.Flag("m") && !UserHandlers.PayMoney(c, StartData.MoneyPrice))
                return;
            c.User.CityName = c.Str("n") ?? c.User.CityName;
            c.Events.Add(Name(c.User));
            c.Events.Add(c.User.ProfileEvent());
        }

        /// <summary>
        /// act.ctp (with "m") and act.ctk (with "kid") both move the city to lx, ly.
        /// </summary>
        private static void Relocate(Context c)
        {
            if (c.Flag("m") && !UserHandlers.PayMoney(c, StartData.MoneyPrice))
                return;
            c.User.X = c.Int("lx");
            c.User.Y = c.Int("ly");
            if (c.Request["kid"] != null)
                c.User.KingdomId = c.Int("kid");
            c.Events.Add(Position(c.User));
            c.Events.Add(c.User.ProfileEvent());
        }

        private static void ApplySkin(Context c)
        {
            c.User.SkinId = c.Int("sid");
            c.Events.Add(Skin(c.User));
        }
    }
}
