// Plain stand-in for the game's server: the forge (client's CraftPlugin) and the hero's worn armours. Materials
// go in "mat" as { "mid", "cls": [ { "cid" class, "c" count } ] }, armours in "arm" as { "akk", "aid", "sid"
// slot, "qid" class }, the craft queue in "cft" as { "ckk", "aid", "t", "s" }.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class Armor
    {
        public int Key;
        public int Id;
        public int Slot;
        public int Class;

        public JsonObject ToJson()
        {
            return new JsonObject { ["akk"] = Key, ["aid"] = Id, ["sid"] = Slot, ["qid"] = Class };
        }
    }

    /// <summary>
    /// A user's materials, armours in store and armours worn by the hero (by slot).
    /// </summary>
    internal class ForgeState
    {
        public readonly Dictionary<int, Dictionary<int, int>> Materials = new Dictionary<int, Dictionary<int, int>>();
        public readonly Dictionary<int, Armor> Armors = new Dictionary<int, Armor>();
        public readonly Dictionary<int, Armor> Worn = new Dictionary<int, Armor>();

        public int Count(int type, int cls)
        {
            Dictionary<int, int> classes;
            int count;
            return Materials.TryGetValue(type, out classes) && classes.TryGetValue(cls, out count) ? count : 0;
        }
    }

    internal static class ForgeHandlers
    {
        private const string Craft = "craft";

        private static readonly ConditionalWeakTable<UserState, ForgeState> States = new ConditionalWeakTable<UserState, ForgeState>();

        /// <summary>
        /// A fresh user's materials: { material id, class, count }, and one helmet (armour 2, class 1) in store.
        /// </summary>
        private static readonly int[][] StartMaterials =
        {
            new[] { 1, 1, 8 },
            new[] { 2, 1, 4 },
        };

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var f = Get(u);
                var mat = new JsonArray();
                foreach (var p in f.Materials)
                    mat.Add(Material(p.Key, p.Value));
                events.Add(new JsonObject { ["e"] = "mat.add", ["mat"] = mat });
                var arm = new JsonArray();
                foreach (var a in f.Armors.Values)
                    arm.Add(a.ToJson());
                events.Add(new JsonObject { ["e"] = "arm.add", ["arm"] = arm });
                foreach (var job in u.Jobs)
                {
                    if (job.Kind == Craft)
                        events.Add(UserState.Event("cft.add", "cft", job.ToJson(now)));
                }
            });
            s.Completions[Craft] = CompleteCraft;
            s.On("act.crm", CraftMaterial);
            s.On("act.crs", CraftArmor);
            s.On("act.asd", SpeedUp);
            s.On("act.acc", Cancel);
            s.On("act.acm", Complete);
            s.On("act.arr", Destroy);
            s.On("act.har2", DestroyOnHero);
        }

        public static ForgeState Get(UserState u)
        {
            return States.GetValue(u, user =>
            {
                var f = new ForgeState();
                foreach (var m in StartMaterials)
                    Add(f, m[0], m[1], m[2]);
                var helmet = new Armor { Key = user.NextKey(), Id = 2, Slot = 0, Class = 1 };
                f.Armors[helmet.Key] = helmet;
                return f;
            });
        }

        private static void Add(ForgeState f, int type, int cls, int count)
        {
            Dictionary<int, int> classes;
            if (!f.Materials.TryGetValue(type, out classes))
                f.Materials[type] = classes = new Dictionary<int, int>();
            int have;
            classes.TryGetValue(cls, out have);
            classes[cls] = have + count;
        }

        private static JsonObject Material(int type, Dictionary<int, int> classes)
        {
            var cls = new JsonArray();
            foreach (var p in classes)
                cls.Add(new JsonObject { ["cid"] = p.Key, ["c"] = p.Value });
            return new JsonObject { ["mid"] = type, ["cls"] = cls };
        }

        /// <summary>
        /// Changes the count of one material class by 'delta' and adds mat.add for a new type, mat.upd for a
        /// count left, mat.del for a class used up.
        /// </summary>
        private static void Change(ForgeState f, List<JsonObject> events, int type, int cls, int delta)
        {
            bool known = f.Materials.ContainsKey(type);
            Add(f, type, cls, delta);
            int left = f.Materials[type][cls];
            var one = new Dictionary<int, int> { [cls] = left };
            if (left <= 0)
            {
                f.Materials[type].Remove(cls);
                if (f.Materials[type].Count == 0)
                    f.Materials.Remove(type);
                events.Add(new JsonObject { ["e"] = "mat.del", ["mat"] = new JsonArray(Material(type, one)) });
                return;
            }
            events.Add(new JsonObject { ["e"] = known ? "mat.upd" : "mat.add", ["mat"] = new JsonArray(Material(type, one)) });
        }

        /// <summary>
        /// "c" of class "clid" of material "mid" from four each of the class below; UserError.MaterialNotFound
        /// (134) when there are too few.
        /// </summary>
        private static void CraftMaterial(Context c)
        {
            var f = Get(c.User);
            int type = c.Int("mid"), cls = c.Int("clid"), count = c.Int("c");
            if (count <= 0 || cls <= 1 || f.Count(type, cls - 1) < 4 * count)
            {
                c.Error(134);
                return;
            }
            Change(f, c.Events, type, cls, count);
            Change(f, c.Events, type, cls - 1, -4 * count);
        }

        /// <summary>
        /// Takes the materials of "mtr" and the price of armour "aid" in the dictionary: resources and a queued
        /// craft for its time ("oid" 1), the money price and the armour at once for money ("oid" 2). The armour's
        /// class is the highest class among the materials.
        /// </summary>
        private static void CraftArmor(Context c)
        {
            var f = Get(c.User);
            var price = GameDictionary.Find("armors", "_id", c.Int("aid"));
            if (price == null)
            {
                c.Error(104);
                return;
            }
            var materials = c.Array("mtr") ?? new JsonArray();
            int cls = 1;
            foreach (var m in materials)
            {
                if (f.Count(Context.ToInt(m["mid"]), Context.ToInt(m["clid"])) < Context.ToInt(m["c"]))
                {
                    c.Error(134);
                    return;
                }
                cls = System.Math.Max(cls, Context.ToInt(m["clid"]));
            }
            bool money = c.Int("oid") == 2;
            var cost = Prices.Resources(Prices.Obtain(price, 1));
            if (money)
            {
                if (!UserHandlers.PayMoney(c, Prices.Money(Prices.Obtain(price, 2))))
                    return;
            }
            else
            {
                if (!c.User.CanPay(cost))
                {
                    c.Error(1006);
                    return;
                }
                c.User.Pay(cost, c.Events);
            }
            foreach (var m in materials)
                Change(f, c.Events, Context.ToInt(m["mid"]), Context.ToInt(m["clid"]), -Context.ToInt(m["c"]));
            if (money)
            {
                var armor = new Armor { Key = c.User.NextKey(), Id = c.Int("aid"), Class = cls };
                f.Armors[armor.Key] = armor;
                c.Events.Add(new JsonObject { ["e"] = "arm.add", ["arm"] = new JsonArray(armor.ToJson()) });
                return;
            }
            var job = c.User.AddJob(Craft, Prices.Time(Prices.Obtain(price, 1)), cost);
            job.Fields = new JsonObject { ["ckk"] = job.Key, ["aid"] = c.Int("aid"), ["qid"] = cls, ["mtr"] = materials.DeepClone() };
            c.Events.Add(UserState.Event("cft.add", "cft", job.ToJson(job.Start)));
        }

        private static void CompleteCraft(UserState u, Job job, List<JsonObject> events)
        {
            var armor = new Armor { Key = u.NextKey(), Id = job.Int("aid"), Class = job.Int("qid") };
            Get(u).Armors[armor.Key] = armor;
            events.Add(UserState.Event("cft.del", "cft", job.ToJson(job.End)));
            events.Add(new JsonObject { ["e"] = "arm.add", ["arm"] = new JsonArray(armor.ToJson()) });
        }

        /// <summary>
        /// The craft "ckk"; UserWarning.CraftNotFound (1023) when there is none.
        /// </summary>
        private static Job FindCraft(Context c)
        {
            var job = c.User.FindJob(Craft, c.Int("ckk"));
            if (job == null)
                c.Error(1023);
            return job;
        }

        /// <summary>
        /// Takes the time of the item "iid" (bought for its money price when "m" is set) off the craft, answering
        /// act.asd with the craft.
        /// </summary>
        private static void SpeedUp(Context c)
        {
            var job = FindCraft(c);
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(UserState.Event("cft.upd", "cft", job.ToJson(System.DateTime.UtcNow)));
            c.Send(c.Command)["cft"] = new JsonArray(job.ToJson(System.DateTime.UtcNow));
        }

        /// <summary>
        /// Gives back the gold and the materials of the craft.
        /// </summary>
        private static void Cancel(Context c)
        {
            var job = FindCraft(c);
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            c.User.Pay(job.Paid, c.Events, -1);
            var f = Get(c.User);
            if (job.Fields["mtr"] is JsonArray materials)
            {
                foreach (var m in materials)
                    Change(f, c.Events, Context.ToInt(m["mid"]), Context.ToInt(m["clid"]), Context.ToInt(m["c"]));
            }
            c.Events.Add(UserState.Event("cft.del", "cft", job.ToJson(job.End)));
        }

        private static void Complete(Context c)
        {
            var job = FindCraft(c);
            if (job != null)
                c.User.Complete(c.Server, job, c.Events);
        }

        /// <summary>
        /// Dismantles the stored armour "akk" (UserError.ObtainNotFound, 104, when there is none) and gives
        /// back one of each of its craft materials, of its class; the answer act.arr carries the armour in "arm".
        /// </summary>
        private static void Destroy(Context c)
        {
            var f = Get(c.User);
            Armor armor;
            if (!f.Armors.TryGetValue(c.Int("akk"), out armor))
            {
                c.Error(104);
                return;
            }
            f.Armors.Remove(armor.Key);
            GiveBack(f, c.Events, armor);
            c.Send(c.Command)["arm"] = new JsonArray(armor.ToJson());
        }

        /// <summary>
        /// Dismantles the armour the hero wears in slot "sid" and tells the hero's new armours (her.arm).
        /// </summary>
        private static void DestroyOnHero(Context c)
        {
            var f = Get(c.User);
            Armor armor;
            if (!f.Worn.TryGetValue(c.Int("sid"), out armor))
            {
                c.Error(104);
                return;
            }
            f.Worn.Remove(armor.Slot);
            GiveBack(f, c.Events, armor);
            c.Events.Add(HeroHandlers.Event("her.arm", c.User));
        }

        /// <summary>
        /// One of each of the armour's craft materials ("craftMaterials" in the dictionary), of its class.
        /// </summary>
        private static void GiveBack(ForgeState f, List<JsonObject> events, Armor armor)
        {
            foreach (var m in GameDictionary.Find("armors", "_id", armor.Id)?["craftMaterials"] as JsonArray ?? new JsonArray())
                Change(f, events, Context.ToInt(m["materialType"]), armor.Class, 1);
        }
    }
}
