// Plain stand-in for the game's server: the in-memory state of one user (one city, id 1) and its timed
// jobs. Values are simple starting numbers, not the game's balance.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class Resource
    {
        public int Id;
        public double Value;
        /// <summary>
        /// Gain per second.
        /// </summary>
        public double Gain;
        /// <summary>
        /// Eaten per second by the city's units (food only).
        /// </summary>
        public double Upkeep;
        public int Capacity;
        /// <summary>
        /// The start's capacity, to which the buildings that make the resource add theirs.
        /// </summary>
        public int BaseCapacity;
        public DateTime At;

        /// <summary>
        /// The value now: it grows by Gain less Upkeep up to Capacity from the time it was last set, or falls
        /// to 0 when the units eat more than that.
        /// </summary>
        public double Current(DateTime now)
        {
            double gain = Gain - Upkeep;
            if (gain < 0)
                return Math.Max(0, Value + gain * (now - At).TotalSeconds);
            if (Value >= Capacity)
                return Value;
            return Math.Min(Capacity, Value + gain * (now - At).TotalSeconds);
        }

        public void Add(double amount, DateTime now)
        {
            Value = Current(now) + amount;
            At = now;
        }
    }

    internal class Building
    {
        public int Key;
        public int Id;
        public int Level;
        public int PlacementId;
        public int Rotation;

        public JsonObject ToJson()
        {
            return new JsonObject { ["bkk"] = Key, ["bid"] = Id, ["l"] = Level, ["pid"] = PlacementId, ["r"] = Rotation };
        }
    }

    /// <summary>
    /// A timed job: Kind names the area that finishes it (Server.Completions), Fields are sent with the
    /// remaining time "t" and the total time "s".
    /// </summary>
    internal class Job
    {
        public string Kind;
        public int Key;
        public DateTime Start;
        public DateTime End;
        public Dictionary<int, int> Paid = new Dictionary<int, int>();
        public JsonObject Fields = new JsonObject();

        public int Int(string key)
        {
            return Context.ToInt(Fields[key]);
        }

        public JsonObject ToJson(DateTime now)
        {
            var o = (JsonObject)Fields.DeepClone();
            o["t"] = Math.Max(0, (End - now).TotalSeconds);
            o["s"] = (End - Start).TotalSeconds;
            return o;
        }
    }

    internal class Hero
    {
        public string Name = "Hero";
        public int Level = 1;
        public int Xp;
        public int FreePoints = 1;
        public int SkinId = 1;
        public int Sex = 1;
        public int State = 1;
        public readonly Dictionary<int, int> Skills = new Dictionary<int, int>();
    }

    internal class UserState
    {
        public const int CityId = 1;

        public readonly object Lock = new object();

        public int Id;
        public string LoginId;
        public string Token;
        public string Session;
        public string Name;
        public string Photo = string.Empty;
        public int Level = 1;
        public int Xp;
        public int Money = 1000;
        public int LoyaltyPoints;
        public Server Server;

        public string CityName = "Asgard";
        public int X = 120;
        public int Y = 240;
        public int KingdomId = 1;
        public int SkinId;
        public int Population = 100;
        public int Idle = 80;
        public int Workers = 20;

        public readonly Dictionary<int, Resource> Resources = new Dictionary<int, Resource>();
        public readonly Dictionary<int, Building> Buildings = new Dictionary<int, Building>();
        public readonly List<Job> Jobs = new List<Job>();
        public readonly Dictionary<int, int> Units = new Dictionary<int, int>();
        public readonly Dictionary<int, int> HiddenUnits = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Research = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly HashSet<int> ClosedQuests = new HashSet<int>();
        public readonly HashSet<int> CompletedQuests = new HashSet<int>();
        public readonly Dictionary<int, JsonObject> Bookmarks = new Dictionary<int, JsonObject>();
        public readonly Hero Hero = new Hero();
        /// <summary>
        /// Set once the player has given himself a name (the first one is free).
        /// </summary>
        public bool Named;

        private int _nextKey = 100;

        /// <summary>
        /// A new user: one city with resources, a few buildings and units, a hero and some items. The ids
        /// are in StartData.
        /// </summary>
        public static UserState CreateFresh(Server server, int id, string loginId)
        {
            var now = DateTime.UtcNow;
            var user = new UserState { Server = server, Id = id, LoginId = loginId, Name = "Viking" + id };
            // Each city on its own cell of the world map, two cells apart.
            user.X += 2 * (id - 1);
            foreach (var r in StartData.Resources)
                user.Resources[r[0]] = new Resource { Id = r[0], Value = r[1], BaseCapacity = r[2], At = now };
            int key = 1;
            foreach (var b in StartData.Buildings)
            {
                user.Buildings[key] = new Building { Key = key, Id = b[0], PlacementId = b[1], Level = b[2] };
                key++;
            }
            foreach (var r in user.Resources.Values)
                user.Count(r);
            foreach (var u in StartData.Units)
                user.Units[u[0]] = u[1];
            foreach (var i in StartData.Items)
                user.Items[i[0]] = i[1];
            return user;
        }

        public int NextKey()
        {
            return _nextKey++;
        }

        public Building FindBuilding(int buildingId)
        {
            foreach (var b in Buildings.Values)
            {
                if (b.Id == buildingId)
                    return b;
            }
            return null;
        }

        /// <summary>
        /// Resource id (ResourceType) and the building type that makes it, as the castle's statistics pair them.
        /// </summary>
        private static readonly Dictionary<int, int> Producers = new Dictionary<int, int> { [1] = 2, [2] = 3, [3] = 4, [4] = 5, [5] = 15 };

        /// <summary>
        /// A resource's gain per second and capacity: the dictionary's "rate" (per second, as the castle's
        /// statistics read it) and "capacity" of the buildings that make it, the capacity on top of the start's.
        /// </summary>
        private void Count(Resource r)
        {
            int type;
            Producers.TryGetValue(r.Id, out type);
            r.Gain = Sum(type, "rate");
            r.Capacity = r.BaseCapacity + (int)Sum(type, "capacity");
        }

        /// <summary>
        /// The sum of a field of the dictionary's building levels over the city's buildings of the type
        /// (BuildingType), each at its level.
        /// </summary>
        public double Sum(int buildingType, string field)
        {
            double sum = 0;
            foreach (var b in Buildings.Values)
            {
                var row = GameDictionary.Find("buildings", "id", b.Id);
                if (Context.ToInt(row?["buildingType"]) == buildingType)
                    sum += (double?)Prices.Level(row, b.Level)?[field] ?? 0;
            }
            return sum;
        }

        public Job FindJob(string kind, int key)
        {
            return Jobs.Find(j => j.Kind == kind && j.Key == key);
        }

        public int CountJobs(string kind)
        {
            return Jobs.FindAll(j => j.Kind == kind).Count;
        }

        public Job AddJob(string kind, double seconds, Dictionary<int, int> paid)
        {
            var now = DateTime.UtcNow;
            var job = new Job { Kind = kind, Key = NextKey(), Start = now, End = now.AddSeconds(seconds), Paid = paid };
            Jobs.Add(job);
            return job;
        }

        /// <summary>
        /// Finishes every job whose time is up by 'now', in the order they end, adding their events.
        /// </summary>
        public void CompleteDue(Server server, DateTime now, List<JsonObject> events)
        {
            var due = Jobs.FindAll(j => j.End <= now);
            due.Sort((a, b) => a.End.CompareTo(b.End));
            foreach (var job in due)
                Complete(server, job, events);
        }

        public void Complete(Server server, Job job, List<JsonObject> events)
        {
            Jobs.Remove(job);
            server.Completions[job.Kind](this, job, events);
        }

        /// <summary>
        /// True when every resource of the cost is there now.
        /// </summary>
        public bool CanPay(Dictionary<int, int> cost)
        {
            var now = DateTime.UtcNow;
            foreach (var p in cost)
            {
                Resource r;
                if (!Resources.TryGetValue(p.Key, out r) || r.Current(now) < p.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the cost off the resources (negative: gives it back) and adds rss.upd.
        /// </summary>
        public void Pay(Dictionary<int, int> cost, List<JsonObject> events, int sign = 1)
        {
            var now = DateTime.UtcNow;
            foreach (var p in cost)
            {
                Resource r;
                if (Resources.TryGetValue(p.Key, out r))
                    r.Add(-sign * p.Value, now);
            }
            events.Add(ResourcesEvent(now));
        }

        /// <summary>
        /// rss.upd: each resource's value, its net gain "g" and the units' upkeep "u". The gains
        /// (from the buildings) and the upkeep (from the city's units) are set here, so they change
        /// when the client is told.
        /// </summary>
        public JsonObject ResourcesEvent(DateTime now)
        {
            foreach (var r in Resources.Values)
            {
                r.Add(0, now);
                Count(r);
                r.Upkeep = 0;
            }
            // Each unit in the city eats its "upkeep" a second of its "upkeepResourceType" (the dictionary's units).
            foreach (var u in Units)
            {
                var row = GameDictionary.Find("units", "unitId", u.Key);
                Resource eaten;
                if (row != null && Resources.TryGetValue(Context.ToInt(row["upkeepResourceType"]), out eaten))
                    eaten.Upkeep += u.Value * (double)row["upkeep"];
            }
            var list = new JsonArray();
            foreach (var r in Resources.Values)
            {
                list.Add(new JsonObject
                {
                    ["rid"] = r.Id, ["v"] = Math.Floor(r.Current(now)), ["g"] = r.Gain - r.Upkeep, ["t"] = r.Gain,
                    ["r"] = 0, ["b"] = 0, ["w"] = 0, ["u"] = r.Upkeep, ["c"] = r.Capacity
                });
            }
            return new JsonObject { ["e"] = "rss.upd", ["cid"] = CityId, ["rss"] = list };
        }

        /// <summary>
        /// The power, as the castle's power statistics add it up from the dictionary: the levels of each
        /// building, research and of the hero, the units in the city and on marches, and the closed quests.
        /// </summary>
        public int Power
        {
            get
            {
                int power = QuestPower;
                foreach (var b in Buildings.Values)
                    power += LevelsPower(GameDictionary.Find("buildings", "id", b.Id), b.Level);
                foreach (var r in Research)
                    power += LevelsPower(GameDictionary.Find("researches", "researchType", r.Key), r.Value);
                for (int level = 1; level <= Hero.Level; level++)
                    power += Context.ToInt(GameDictionary.Find("heroLevels", "id", level)?["power"]);
                var units = new List<KeyValuePair<int, int>>(Units);
                foreach (var m in MarchHandlers.All(Server, x => x.Owner == this))
                    units.AddRange(m.Units);
                foreach (var u in units)
                    power += Context.ToInt(GameDictionary.Find("units", "unitId", u.Key)?["power"]) * u.Value;
                return power;
            }
        }

        /// <summary>
        /// The closed quests' part of the power.
        /// </summary>
        public int QuestPower
        {
            get
            {
                int power = 0;
                foreach (var id in ClosedQuests)
                    power += Context.ToInt(GameDictionary.Find("quests", "_id", id)?["power"]);
                return power;
            }
        }

        private int _powerTold = -1;

        /// <summary>
        /// The sum of the power of a building's or a research's levels up to the level (its dictionary row).
        /// </summary>
        private static int LevelsPower(JsonObject row, int level)
        {
            int power = 0;
            if (row != null)
            {
                foreach (var l in (JsonArray)row["levels"])
                {
                    if (Context.ToInt(l["id"]) <= level)
                        power += Context.ToInt(l["power"]);
                }
            }
            return power;
        }

        /// <summary>
        /// pwr.upd: the power "v" and the closed quests' part "qp".
        /// </summary>
        public JsonObject PowerEvent()
        {
            _powerTold = Power;
            return new JsonObject { ["e"] = "pwr.upd", ["v"] = _powerTold, ["qp"] = QuestPower };
        }

        /// <summary>
        /// Adds pwr.upd when the power is not the one last told.
        /// </summary>
        public void TellPower(List<JsonObject> events)
        {
            if (Power != _powerTold)
                events.Add(PowerEvent());
        }

        public JsonObject MoneyEvent()
        {
            return new JsonObject { ["e"] = "usr.mny", ["mny"] = Money };
        }

        public JsonObject ProfileEvent()
        {
            var castle = FindBuilding(StartData.CastleId);
            var usr = new JsonObject
            {
                ["uid"] = Id, ["fn"] = Name, ["ph"] = Photo, ["ul"] = Level, ["cl"] = castle != null ? castle.Level : 1,
                ["pwr"] = Power, ["vl"] = 0,
                ["lcn"] = new JsonObject { ["lx"] = X, ["ly"] = Y, ["kid"] = KingdomId, ["lid"] = 3, ["cid"] = CityId, ["ln"] = CityName }
            };
            return new JsonObject { ["e"] = "usr.prf", ["usr"] = usr };
        }

        /// <summary>
        /// An event with the city id and one list, e.g. Event("bld.upd", "bld", building.ToJson()).
        /// </summary>
        public static JsonObject Event(string e, string listKey, params JsonObject[] items)
        {
            var list = new JsonArray();
            foreach (var item in items)
                list.Add(item);
            return new JsonObject { ["e"] = e, ["cid"] = CityId, [listKey] = list };
        }

        public static JsonObject UnitJson(int unitId, int count)
        {
            return new JsonObject { ["uid"] = unitId, ["c"] = count };
        }
    }
}
