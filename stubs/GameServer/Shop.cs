// Plain stand-in for the game's server: what the items of the shop do when used (resources, boosts,
// VIP), the boosts (client's UserPlugin "bst"), the VIP status (VipStatusPlugin "vps"), the roulette
// (UserPlugin "rlt"), the pop-up of a boost started (PopupPlugin "pop.add", PopupMessageType.BoostStart)
// and the bank's offers and statistics (BankPlugin). No purchase is ever paid here: the billing stand-in
// answers unpaid, so nothing sends a purchase to confirm.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class ShopState
    {
        /// <summary>
        /// Boost type (BoostType) -> { value, item id }, timed by a "boost" job of the same key.
        /// </summary>
        public readonly Dictionary<int, int[]> Boosts = new Dictionary<int, int[]>();
        public int VipPoints;
        public DateTime VipStart;
        public DateTime VipEnd;
        public int RouletteTries = 1;
    }

    internal static class ShopHandlers
    {
        /// <summary>
        /// What an item of the client's dictionary does when used, by its itemType (ItemType): { kind, target },
        /// with its row's "value". Kinds: 1 resource (ResourceType, amount), 2 boost (BoostType, value;
        /// BoostSeconds long), 3 VIP activation (0, seconds), 4 VIP points (0, points).
        /// </summary>
        private static readonly Dictionary<int, int[]> Effects = new Dictionary<int, int[]>
        {
            { 24, new[] { 1, 4 } },
            { 25, new[] { 1, 1 } },
            { 26, new[] { 1, 3 } },
            { 27, new[] { 1, 2 } },
            { 35, new[] { 2, 11 } },
            { 41, new[] { 3, 0 } },
            { 37, new[] { 4, 0 } },
        };

        public const int BoostSeconds = 3600;

        /// <summary>
        /// Points of each VIP level, the dictionary's "vipLevels". Level 1 is where a user starts; a
        /// higher level is reached when the points collected come to its row's points, the total the
        /// client's VipLevelsBlock and VipMoreInfoTile show as needed for it.
        /// </summary>
        private static readonly int[] VipLevelPoints = ((JsonArray)GameDictionary.Root["vipLevels"]).Select(l => Context.ToInt(l["points"])).ToArray();

        /// <summary>
        /// Roulette award id (the dictionary's "awards"), whose presents it gives.
        /// </summary>
        private const int RouletteAwardId = 1;

        private static readonly ConditionalWeakTable<UserState, ShopState> States = new ConditionalWeakTable<UserState, ShopState>();

        public static ShopState Of(UserState u)
        {
            return States.GetValue(u, _ => new ShopState());
        }

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var st = Of(u);
                if (st.Boosts.Count > 0)
                {
                    var list = new JsonArray();
                    foreach (var b in st.Boosts)
                        list.Add(BoostJson(u, b.Key, b.Value, now));
                    events.Add(new JsonObject { ["e"] = "bst.add", ["bst"] = list });
                }
                events.Add(VipEvent("vps.add", u, now));
                events.Add(RouletteEvent("rlt.upd", st));
                events.Add(new JsonObject { ["e"] = "bnk.upd", ["bnk"] = Offers(now) });
                events.Add(new JsonObject { ["e"] = "prd.add", ["bnk"] = Products() });
            });
            s.Completions["boost"] = (u, job, events) =>
            {
                Of(u).Boosts.Remove(job.Int("bid"));
                var o = job.ToJson(DateTime.UtcNow);
                events.Add(new JsonObject { ["e"] = "bst.del", ["bst"] = new JsonArray(o) });
            };
            s.On("act.vps", ActivateVip);
            s.On("act.rlt", Roulette);
            // The bank's statistics (window, deposit trigger, transaction) are only taken note of.
            s.On("bit.dbw", c => { });
            s.On("bit.ddt", c => { });
            s.On("bit.dst", c => { });
            s.On("bit.dst2", c => { });
            s.On("bit.dtr", c => { });
            s.On("bit.dtr2", c => { });
        }

        /// <summary>
        /// After an item is used (act.itu): its effect, when it has one in Effects.
        /// </summary>
        public static void Apply(Context c, int itemId)
        {
            int[] e;
            var row = GameDictionary.Find("items", "_id", itemId);
            if (row == null || !Effects.TryGetValue(Context.ToInt(row["itemType"]), out e))
                return;
            e = new[] { e[0], e[1], Context.ToInt(row["value"]) };
            var u = c.User;
            var st = Of(u);
            var now = DateTime.UtcNow;
            switch (e[0])
            {
                case 1:
                    u.Pay(new Dictionary<int, int> { { e[1], e[2] } }, c.Events, -1);
                    break;
                case 2:
                    var job = u.Jobs.Find(j => j.Kind == "boost" && j.Int("bid") == e[1]);
                    bool had = job != null;
                    if (had)
                        u.Jobs.Remove(job);
                    job = u.AddJob("boost", BoostSeconds, new Dictionary<int, int>());
                    job.Fields["bid"] = e[1];
                    st.Boosts[e[1]] = new[] { e[2], itemId };
                    c.Send(had ? "bst.upd" : "bst.add")["bst"] = new JsonArray(BoostJson(u, e[1], st.Boosts[e[1]], now));
                    var popup = c.Send("pop.add");
                    popup["t"] = 31;
                    popup["bid"] = e[1];
                    break;
                case 3:
                    st.VipStart = now;
                    st.VipEnd = (st.VipEnd > now ? st.VipEnd : now).AddSeconds(e[2]);
                    c.Events.Add(VipEvent("vps.upd", u, now));
                    break;
                case 4:
                    st.VipPoints += e[2];
                    c.Events.Add(VipEvent("vps.upd", u, now));
                    break;
            }
        }

        private static JsonObject BoostJson(UserState u, int boostType, int[] b, DateTime now)
        {
            var job = u.Jobs.Find(j => j.Kind == "boost" && j.Int("bid") == boostType);
            var o = job != null ? job.ToJson(now) : new JsonObject { ["bid"] = boostType, ["t"] = 0, ["s"] = 0 };
            o["v"] = b[0];
            o["iid"] = b[1];
            return o;
        }

        private static int VipLevel(int points)
        {
            int level = 1;
            for (int i = 1; i < VipLevelPoints.Length; i++)
            {
                if (points >= VipLevelPoints[i])
                    level = i + 1;
            }
            return level;
        }

        /// <summary>
        /// "vps": level id, points, status (VipStatusType: 1 active while its time runs) and its time.
        /// </summary>
        private static JsonObject VipEvent(string e, UserState u, DateTime now)
        {
            var st = Of(u);
            bool active = st.VipEnd > now;
            var vps = new JsonObject
            {
                ["id"] = VipLevel(st.VipPoints), ["p"] = st.VipPoints, ["sid"] = active ? 1 : 0,
                ["t"] = active ? (st.VipEnd - now).TotalSeconds : 0, ["s"] = active ? (st.VipEnd - st.VipStart).TotalSeconds : 0
            };
            return new JsonObject { ["e"] = e, ["vps"] = vps };
        }

        /// <summary>
        /// Raises the VIP level "id" for its points (UserError.VipPointsNotEnough, 128, when the points
        /// collected are fewer); the level is the one the points reach.
        /// </summary>
        private static void ActivateVip(Context c)
        {
            var st = Of(c.User);
            int id = c.Int("id");
            if (id < 1 || id > VipLevelPoints.Length)
            {
                c.Error(130);
                return;
            }
            if (VipLevel(st.VipPoints) < id)
            {
                c.Error(128);
                return;
            }
            c.Events.Add(VipEvent("vps.upd", c.User, DateTime.UtcNow));
        }

        private static JsonObject RouletteEvent(string e, ShopState st)
        {
            return new JsonObject { ["e"] = e, ["rlt"] = new JsonObject { ["sid"] = 1, ["ft"] = st.RouletteTries } };
        }

        /// <summary>
        /// Spends a free try (UserError.RouletteNotFound, 132, when none is left) and gives the award:
        /// the presents of its dictionary row, answered as rlt.awd.
        /// </summary>
        private static void Roulette(Context c)
        {
            var st = Of(c.User);
            if (st.RouletteTries <= 0)
            {
                c.Error(132);
                return;
            }
            st.RouletteTries--;
            DailyBonusHandlers.Give(c, GameDictionary.Find("awards", "_id", RouletteAwardId));
            var award = RouletteEvent("rlt.awd", st);
            award["aid"] = RouletteAwardId;
            c.Events.Add(award);
        }

        /// <summary>
        /// The store products of the offers, with their prices in USD ("prd.add", client's ProductData).
        /// </summary>
        private static JsonArray Products()
        {
            return new JsonArray(
                new JsonObject { ["pid"] = "gold_100", ["pkk"] = "gold_100", ["p"] = "0.99" },
                new JsonObject { ["pid"] = "gold_500", ["pkk"] = "gold_500", ["p"] = "4.99" });
        }

        /// <summary>
        /// Two offers of the bank ("bnk", client's ProposalData): gold for a store product each.
        /// </summary>
        private static JsonArray Offers(DateTime now)
        {
            var list = new JsonArray();
            list.Add(new JsonObject { ["ppi"] = 1, ["pid"] = "gold_100", ["tid"] = 1, ["iid"] = 1, ["m"] = 100, ["am"] = 0, ["p"] = 0.99, ["oid"] = 1, ["t"] = 86400, ["s"] = 86400 });
            list.Add(new JsonObject { ["ppi"] = 2, ["pid"] = "gold_500", ["tid"] = 1, ["iid"] = 2, ["m"] = 500, ["am"] = 50, ["p"] = 4.99, ["oid"] = 2, ["t"] = 86400, ["s"] = 86400 });
            return list;
        }
    }
}
