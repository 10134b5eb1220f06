// Plain stand-in for the game's server: buildings, the building queue (blq) and the destroy queue (drq)
// (client's BuildingPlugin). Costs and times are those of the building's level in the game dictionary.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class BuildingHandlers
    {
        private const string Build = "build";
        private const string Destroy = "destroy";
        private const string Builder = "builder";

        /// <summary>
        /// Item id of the dictionary's second builder (ItemType.FreeWorker) and its boost
        /// (BoostType.ConstructQuantityIncrease), which lets two building jobs run at once.
        /// </summary>
        private const int BuilderItem = 50;
        private const int BuilderBoost = 35;
        private const int BuilderSeconds = 86400;

        /// <summary>
        /// Item id of the dictionary's fire torch (ItemType.FireTorch), which burns a building at once.
        /// </summary>
        private const int TorchItem = 22;

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                var list = new List<JsonObject>();
                foreach (var b in u.Buildings.Values)
                    list.Add(b.ToJson());
                events.Add(UserState.Event("bld.add", "bld", list.ToArray()));
                foreach (var job in u.Jobs)
                {
                    if (job.Kind == Build)
                        events.Add(UserState.Event("blq.add", "blq", job.ToJson(now)));
                    else if (job.Kind == Destroy)
                        events.Add(UserState.Event("drq.add", "drq", job.ToJson(now)));
                }
            });
            s.StateWriters.Add((u, now, events) =>
            {
                var builder = u.Jobs.Find(j => j.Kind == Builder);
                if (builder != null)
                    events.Add(BoostEvent("bst.add", builder, now));
            });
            s.Completions[Builder] = (u, job, events) => events.Add(BoostEvent("bst.del", job, DateTime.UtcNow));
            s.Completions[Build] = CompleteBuild;
            s.Completions[Destroy] = CompleteDestroy;
            s.On("act.bda", Add);
            s.On("act.bdu", Upgrade);
            s.On("act.bdn", Cancel);
            s.On("act.bds", SpeedUp);
            s.On("act.bdc", Complete);
            s.On("act.bdd", Delete);
            s.On("act.dsc", DestroyCancel);
            s.On("act.dss", DestroySpeedUp);
            s.On("act.dcp", DestroyComplete);
        }

        /// <summary>
        /// The obtain (ObtainType: 1 resources, 2 money) of a building's level in the dictionary.
        /// </summary>
        private static JsonObject Obtain(int buildingId, int level, int obtainType)
        {
            return Prices.Obtain(Prices.Level(GameDictionary.Find("buildings", "id", buildingId), level), obtainType);
        }

        private static JsonObject BoostEvent(string e, Job job, DateTime now)
        {
            var bst = job.ToJson(now);
            bst["v"] = 1;
            bst["iid"] = BuilderItem;
            return new JsonObject { ["e"] = e, ["bst"] = new JsonArray(bst) };
        }

        /// <summary>
        /// After an item is used (act.itu): the second builder item starts (or renews) the builder boost.
        /// </summary>
        public static void ItemUsed(Context c, int itemId)
        {
            if (itemId != BuilderItem)
                return;
            var old = c.User.Jobs.Find(j => j.Kind == Builder);
            if (old != null)
                c.User.Jobs.Remove(old);
            var job = c.User.AddJob(Builder, BuilderSeconds, new Dictionary<int, int>());
            job.Fields = new JsonObject { ["bid"] = BuilderBoost };
            c.Events.Add(BoostEvent(old != null ? "bst.upd" : "bst.add", job, job.Start));
        }

        /// <summary>
        /// Building and destroy jobs at once: one, two with the second builder.
        /// </summary>
        private static bool Busy(UserState u)
        {
            int builders = u.CountJobs(Builder) > 0 ? 2 : 1;
            return u.CountJobs(Build) + u.CountJobs(Destroy) >= builders;
        }

        /// <summary>
        /// A free builder (UserWarning.ConstructQueueEmpty, 1002); the price in money when
        /// "oid" is ObtainType.Money (2), else in resources (UserWarning.ResourceNotEnough, 1006).
        /// </summary>
        private static bool Pay(Context c, int buildingId, int level, out Dictionary<int, int> paid)
        {
            paid = new Dictionary<int, int>();
            if (Busy(c.User))
            {
                c.Error(1002);
                return false;
            }
            if (c.Int("oid") == 2)
                return UserHandlers.PayMoney(c, Prices.Money(Obtain(buildingId, level, 2)));
            paid = Prices.Resources(Obtain(buildingId, level, 1));
            if (!c.User.CanPay(paid))
            {
                c.Error(1006);
                return false;
            }
            c.User.Pay(paid, c.Events);
            return true;
        }

        /// <summary>
        /// A new building at placement "pid": bought with money it is there at level 1 at once; otherwise it
        /// is added at level 0 and queued to level 1.
        /// </summary>
        private static void Add(Context c)
        {
            Dictionary<int, int> paid;
            if (!Pay(c, c.Int("bid"), 1, out paid))
                return;
            var b = new Building { Key = c.User.NextKey(), Id = c.Int("bid"), PlacementId = c.Int("pid"), Rotation = c.Int("r") };
            c.User.Buildings[b.Key] = b;
            if (c.Int("oid") == 2)
            {
                b.Level = 1;
                c.Events.Add(UserState.Event("bld.add", "bld", b.ToJson()));
                c.Events.Add(c.User.ResourcesEvent(DateTime.UtcNow));
                return;
            }
            c.Events.Add(UserState.Event("bld.add", "bld", b.ToJson()));
            Queue(c, b, paid);
        }

        private static void Upgrade(Context c)
        {
            Building b;
            if (!c.User.Buildings.TryGetValue(c.Int("bkk"), out b))
            {
                c.Error(206);
                return;
            }
            Dictionary<int, int> paid;
            if (!Pay(c, b.Id, b.Level + 1, out paid))
                return;
            if (c.Int("oid") == 2)
            {
                b.Level++;
                c.Events.Add(UserState.Event("bld.upd", "bld", b.ToJson()));
                c.Events.Add(c.User.ResourcesEvent(DateTime.UtcNow));
                return;
            }
            Queue(c, b, paid);
        }

        private static void Queue(Context c, Building b, Dictionary<int, int> paid)
        {
            int level = b.Level + 1;
            var job = c.User.AddJob(Build, Prices.Time(Obtain(b.Id, level, 1)), paid);
            job.Fields = new JsonObject { ["ckk"] = job.Key, ["bkk"] = b.Key, ["bid"] = b.Id, ["l"] = level, ["pid"] = b.PlacementId, ["r"] = b.Rotation };
            c.Events.Add(UserState.Event("blq.add", "blq", job.ToJson(job.Start)));
        }

        private static void CompleteBuild(UserState u, Job job, List<JsonObject> events)
        {
            Building b;
            if (u.Buildings.TryGetValue(job.Int("bkk"), out b))
            {
                b.Level = job.Int("l");
                events.Add(UserState.Event("bld.upd", "bld", b.ToJson()));
                events.Add(u.ResourcesEvent(DateTime.UtcNow));
                if (b.Id == StartData.CastleId)
                    events.Add(u.ProfileEvent());
            }
            events.Add(UserState.Event("blq.del", "blq", new JsonObject { ["ckk"] = job.Key, ["bkk"] = job.Int("bkk") }));
        }

        /// <summary>
        /// A queue key that is gone (the job just ended) is not an error: the answer is the plain echo.
        /// </summary>
        private static Job Find(Context c, string kind, string keyName)
        {
            return c.User.FindJob(kind, c.Int(keyName));
        }

        private static void Cancel(Context c)
        {
            var job = Find(c, Build, "ckk");
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            c.User.Pay(job.Paid, c.Events, -1);
            c.Events.Add(UserState.Event("blq.del", "blq", new JsonObject { ["ckk"] = job.Key, ["bkk"] = job.Int("bkk") }));
            Building b;
            if (c.User.Buildings.TryGetValue(job.Int("bkk"), out b) && b.Level == 0)
            {
                c.User.Buildings.Remove(b.Key);
                c.Events.Add(UserState.Event("bld.del", "bld", b.ToJson()));
            }
        }

        /// <summary>
        /// Takes the speed-up item's time off the job (bought for its money price when "m" is set); the echo
        /// carries the queue entry.
        /// </summary>
        private static void SpeedUp(Context c)
        {
            var job = Find(c, Build, "ckk");
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(UserState.Event("blq.upd", "blq", job.ToJson(DateTime.UtcNow)));
            c.Events.Add(UserState.Event(c.Command, "blq", job.ToJson(DateTime.UtcNow)));
        }

        private static void Complete(Context c)
        {
            var job = Find(c, Build, "ckk");
            if (job != null)
                c.User.Complete(c.Server, job, c.Events);
        }

        /// <summary>
        /// Removing a building goes through the destroy queue (half its level's time, as the client shows it);
        /// with the fire torch, bought ("m") or used ("it"), it is removed at once.
        /// </summary>
        private static void Delete(Context c)
        {
            Building b;
            if (!c.User.Buildings.TryGetValue(c.Int("bkk"), out b))
            {
                c.Error(206);
                return;
            }
            if (Busy(c.User))
            {
                c.Error(1029);
                return;
            }
            var job = c.User.AddJob(Destroy, Prices.Time(Obtain(b.Id, b.Level, 1)) / 2.0, new Dictionary<int, int>());
            job.Fields = new JsonObject { ["dkk"] = job.Key, ["bkk"] = b.Key, ["bid"] = b.Id, ["l"] = b.Level, ["pid"] = b.PlacementId };
            if (c.Flag("m") || c.Flag("it"))
            {
                if (!ItemHandlers.Pay(c, TorchItem))
                {
                    c.User.Jobs.Remove(job);
                    return;
                }
                c.User.Complete(c.Server, job, c.Events);
                return;
            }
            c.Events.Add(UserState.Event("drq.add", "drq", job.ToJson(job.Start)));
        }

        private static void CompleteDestroy(UserState u, Job job, List<JsonObject> events)
        {
            Building b;
            if (u.Buildings.TryGetValue(job.Int("bkk"), out b))
            {
                u.Buildings.Remove(b.Key);
                events.Add(UserState.Event("bld.del", "bld", b.ToJson()));
                events.Add(u.ResourcesEvent(DateTime.UtcNow));
            }
            events.Add(UserState.Event("drq.del", "drq", new JsonObject { ["dkk"] = job.Key, ["bkk"] = job.Int("bkk") }));
        }

        private static void DestroyCancel(Context c)
        {
            var job = Find(c, Destroy, "dkk");
            if (job == null)
                return;
            c.User.Jobs.Remove(job);
            c.Events.Add(UserState.Event("drq.del", "drq", new JsonObject { ["dkk"] = job.Key, ["bkk"] = job.Int("bkk") }));
        }

        private static void DestroySpeedUp(Context c)
        {
            var job = Find(c, Destroy, "dkk");
            if (job == null)
                return;
            if (!ItemHandlers.Pay(c, c.Int("iid")))
                return;
            if (!ItemHandlers.SpeedUp(c, job))
                c.Events.Add(UserState.Event("drq.upd", "drq", job.ToJson(DateTime.UtcNow)));
        }

        private static void DestroyComplete(Context c)
        {
            var job = Find(c, Destroy, "dkk");
            if (job != null)
                c.User.Complete(c.Server, job, c.Events);
        }
    }
}
