// Plain stand-in for the game's server: alliances (client's AlliancePlugin). Alliances, members, requests,
// wall, help requests, dignities, the wonder's holder and defenders and the alliance market live in memory.
// Two alliances and three other users are made on first use: "Northmen" [NRD] (closed, led by Bjorn), "Ravens"
// [RVN] (open, led by Astrid, who holds a help request, a battle mail and the wonder's defender, and invites
// each new user; the Ravens hold the wonder until an attack takes it), and Erik, in no alliance, who asks to
// join each alliance made. The leader of the wonder's alliance is the king, who gives the titles (dignities).
// Errors are act.err with the client's UserError / CommonError ids.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class AllianceState
    {
        public int Id;
        public string Name;
        public string Tag;
        public string Description = string.Empty;
        public string Language = "en";
        public string Gerb = "0;0;0;0";
        public int Status = 1;
        /// <summary>
        /// Member id -> role (AllianceMemberRoleType: 1 leader, 2..5 ranks 4..1).
        /// </summary>
        public readonly Dictionary<int, int> Roles = new Dictionary<int, int>();
        public readonly List<JsonObject> Wall = new List<JsonObject>();
        public readonly List<JsonObject> BattleMail = new List<JsonObject>();
        /// <summary>
        /// Item id -> count in the alliance market.
        /// </summary>
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly List<JsonObject> History = new List<JsonObject>();
        public int HelpRequested;
        public int HelpConfirmed;
    }

    /// <summary>
    /// A request to join: from user to alliance (FromUser) or an invitation from alliance to user.
    /// </summary>
    internal class AllianceRequest
    {
        public int Key;
        public int AllianceId;
        public int UserId;
        public bool FromUser;
        public long Date;
    }

    internal class HelpRequest
    {
        public int Id;
        public int UserId;
        public int Type;
        public int ProcessKey;
        public int CityId;
        public int BuildingId;
        public int ResearchId;
        public int Level;
        public int Helpers;
        public readonly HashSet<int> HelpedBy = new HashSet<int>();
    }

    internal class AllianceHandlers
    {
        /// <summary>
        /// Money to found an alliance (the dictionary's common 7, AllianceCreatePrice).
        /// </summary>
        private static readonly int CreatePrice = Common(7);
        private const int MaxMembers = 50;
        private const int MaxHelpers = 5;
        /// <summary>
        /// Loyalty and valour points given for each request helped (the dictionary's commons 21,
        /// LoyaltyPointsPerHelp, and 1, ValorPointsPerHelp), up to the most of each earned in a day (22,
        /// MaxLoyaltyPoints, and 23, MaxValorPoints).
        /// </summary>
        private static readonly int LoyaltyPerHelp = Common(21), ValourPerHelp = Common(1), MaxLoyalty = Common(22), MaxValour = Common(23);

        private static int Common(int id)
        {
            return Context.ToInt(GameDictionary.Find("commons", "_id", id)?["value"]);
        }
        /// <summary>
        /// An item's market price, its dictionary row's "valourPoints" (an order, as the catalogue shows it) or
        /// "loyaltyPoints" (a purchase, as the market shows it); 0 for an item without one.
        /// </summary>
        private static int MarketPrice(int id, string points)
        {
            return Context.ToInt(GameDictionary.Find("items", "_id", id)?[points]);
        }
        /// <summary>
        /// Dignity ids of the dictionary.
        /// </summary>
        private static readonly int[] DignityIds = ((JsonArray)GameDictionary.Root["dignities"]).Select(d => Context.ToInt(d["_id"])).ToArray();
        /// <summary>
        /// Seconds a title lasts (the dictionary's common 27, DignityEffectTime).
        /// </summary>
        private static readonly int TitleSeconds = Context.ToInt(GameDictionary.Find("commons", "_id", 27)?["value"]);

        private readonly Server _server;
        private readonly Dictionary<int, AllianceState> _alliances = new Dictionary<int, AllianceState>();
        private readonly Dictionary<int, AllianceState> _memberOf = new Dictionary<int, AllianceState>();
        private readonly List<AllianceRequest> _requests = new List<AllianceRequest>();
        private readonly List<HelpRequest> _help = new List<HelpRequest>();
        private readonly Dictionary<int, int> _valour = new Dictionary<int, int>();
        /// <summary>
        /// User id -> help points earned: { loyalty, valour }.
        /// </summary>
        private readonly Dictionary<int, int[]> _earned = new Dictionary<int, int[]>();
        private readonly HashSet<int> _invited = new HashSet<int>();
        /// <summary>
        /// Dignity id -> the user holding it and its end (Unix seconds).
        /// </summary>
        private readonly Dictionary<int, (int User, long End)> _dignities = new Dictionary<int, (int User, long End)>();
        private AllianceState _wonder;
        private readonly Dictionary<string, int> _defenders = new Dictionary<string, int>();
        private int _nextId = 1;
        private int _nextKey = 1;
        private UserState _erik;

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Server, AllianceHandlers> Areas = new System.Runtime.CompilerServices.ConditionalWeakTable<Server, AllianceHandlers>();

        private AllianceHandlers(Server server)
        {
            _server = server;
        }

        /// <summary>
        /// The user's alliance on the server (the chat's alliance room), or null.
        /// </summary>
        internal static AllianceState AllianceOf(Server s, UserState u)
        {
            AllianceHandlers a;
            if (!Areas.TryGetValue(s, out a))
                return null;
            lock (a)
                return a.Of(u);
        }

        /// <summary>
        /// The wonder's holder as its map location shows it (WonderState's): the king with the wonder's
        /// alliance, once the alliances are made; else null.
        /// </summary>
        internal static JsonObject WonderHolder(Server s)
        {
            AllianceHandlers a;
            if (!Areas.TryGetValue(s, out a))
                return null;
            lock (a)
            {
                var al = a.Wonder;
                if (al == null)
                    return null;
                int leader = 0;
                foreach (var p in al.Roles)
                {
                    if (p.Value == 1)
                        leader = p.Key;
                }
                var o = World.UserJson(a._server.FindUser(leader));
                o["aln"] = new JsonObject { ["aid"] = al.Id, ["n"] = al.Name, ["tg"] = al.Tag, ["g"] = al.Gerb };
                return o;
            }
        }

        /// <summary>
        /// The alliance holding the kingdom's wonder, or null (none yet, or it is gone).
        /// </summary>
        private AllianceState Wonder
        {
            get { return _wonder != null && _alliances.ContainsKey(_wonder.Id) ? _wonder : null; }
        }

        /// <summary>
        /// An attack of the user's that reached the wonder takes it for the user's alliance: its leader is the
        /// king from now on, the old king's titles are taken back and the old defenders go. False when the user
        /// is in no alliance or in the one holding it.
        /// </summary>
        internal static bool TakeWonder(Server s, UserState u)
        {
            AllianceHandlers a;
            if (!Areas.TryGetValue(s, out a))
                return false;
            lock (a)
            {
                var al = a.Of(u);
                if (al == null || al == a.Wonder)
                    return false;
                a._wonder = al;
                a._defenders.Clear();
                foreach (var id in a.Titles().Keys.ToList())
                {
                    var o = a.DignityJson(id);
                    o["e"] = "dgn.del";
                    a._dignities.Remove(id);
                    a.TellTitle(o);
                }
                return true;
            }
        }

        /// <summary>
        /// Puts the title the user holds on the user's city location: its dignity id "did" and end "dt".
        /// </summary>
        internal static void AddTitle(Server s, UserState u, JsonObject city)
        {
            AllianceHandlers a;
            if (!Areas.TryGetValue(s, out a))
                return;
            lock (a)
            {
                foreach (var p in a.Titles())
                {
                    if (p.Value.User == u.Id)
                    {
                        city["did"] = p.Key;
                        city["dt"] = p.Value.End;
                    }
                }
            }
        }

        public static void Register(Server s)
        {
            var a = new AllianceHandlers(s);
            Areas.Add(s, a);
            s.StateWriters.Add(a.WriteState);
            a.On("act.all", a.List);
            a.On("act.als", a.Search);
            a.On("act.acn", c => c.Send("act.acn")["c"] = a.FindByName(c.Str("n")) == null);
            a.On("act.act", c => c.Send("act.act")["c"] = a.FindByTag(c.Str("t")) == null);
            a.On("act.acr", a.Create);
            a.On("act.arm", a.Delete);
            a.On("act.ain", a.Info);
            a.On("act.acs", a.ChangeStatus);
            a.On("act.rba", a.AllianceRequests);
            a.On("act.rta", a.UserRequests);
            a.On("act.asr", a.SendRequest);
            a.On("act.ran", c => a.CloseRequest(c, true, true));
            a.On("act.arc", a.AcceptMember);
            a.On("act.ard", c => a.CloseRequest(c, false, true));
            a.On("act.alv", a.Leave);
            a.On("act.aru", a.Invite);
            a.On("act.arn", c => a.CloseRequest(c, false, false));
            a.On("act.rac", a.ConfirmInvitation);
            a.On("act.rbc", c => a.CloseRequest(c, true, false));
            a.On("act.afa", a.RemoveMember);
            a.On("act.ars", a.ChangeRole);
            a.On("act.ald", a.ChangeLeader);
            a.On("act.wll", a.WallList);
            a.On("act.wad", a.WallAdd);
            a.On("act.wrm", a.WallRemove);
            a.On("act.alm", a.MessageToAll);
            a.On("act.ara", a.ChangeNameAndTag);
            a.On("act.ads", c => a.Change(c, al => al.Description = c.Str("d") ?? string.Empty));
            a.On("act.agb", a.ChangeGerb);
            a.On("act.aba", a.ReadBattleMail);
            a.On("act.brm", a.RemoveBattleMail);
            a.On("act.abc", a.BattleMailCount);
            a.On("act.ast", a.Statistics);
            a.On("act.hre", c => a.AskHelp(c, 2, "research", "ekk"));
            a.On("act.hrc", c => a.AskHelp(c, 1, "build", "ckk"));
            a.On("act.hrh", a.GiveHelp);
            a.On("act.dga", c => a.Dignities(c, "dga.add", false));
            a.On("act.dgu", c => a.Dignities(c, "dgu.add", true));
            a.On("act.sdg", a.SetDignity);
            a.On("act.wst", a.WonderState);
            a.On("act.wdf", a.WonderDefenders);
            a.On("act.rnw", a.RemoveDefender);
            a.On("act.bic", a.Order);
            a.On("act.bis", a.Buy);
            a.On("act.shl", a.ShopHistory);
            // Sent without waiting for an answer of the same name.
            s.NoEcho.Add("act.asr");
        }

        /// <summary>
        /// Registers a handler that runs under this area's lock, after the seed is made.
        /// </summary>
        private void On(string command, Handler handler)
        {
            _server.On(command, c =>
            {
                lock (this)
                {
                    Seed(c.User);
                    handler(c);
                }
            });
        }

        private void Seed(UserState me)
        {
            if (_erik == null)
            {
                var bjorn = NewUser("alliance.bjorn", "Bjorn");
                var astrid = NewUser("alliance.astrid", "Astrid");
                _erik = NewUser("alliance.erik", "Erik");
                var northmen = NewAlliance("Northmen", "NRD", bjorn);
                northmen.Status = 2;
                var ravens = NewAlliance("Ravens", "RVN", astrid);
                _wonder = ravens;
                ravens.Wall.Add(WallMessage(astrid, "Skal!"));
                // An attack of Astrid's on Bjorn that she won (MessageType.BattleAttack, BattleMailType.BattleAttack,
                // BattleResultType.Won).
                ravens.BattleMail.Add(new JsonObject
                {
                    ["mkk"] = _nextKey++, ["gid"] = 1, ["tid"] = 4, ["u"] = true, ["tm"] = Now(), ["usr"] = UserJson(astrid),
                    ["bid"] = 1, ["rid"] = 1, ["lcn"] = UserJson(bjorn)["lcn"].DeepClone(),
                    ["atc"] = new JsonObject { ["usr"] = UserJson(astrid) }, ["def"] = new JsonObject { ["usr"] = UserJson(bjorn) }
                });
                // Astrid's upgrades to level 2 of five of her buildings (dictionary ids 2 to 6), each asking for help.
                for (int b = 2; b <= 6; b++)
                {
                    _help.Add(new HelpRequest { Id = _nextKey++, UserId = astrid.Id, Type = 1, ProcessKey = b - 1, CityId = UserState.CityId, BuildingId = b, Level = 2 });
                    ravens.HelpRequested++;
                }
                _defenders["r1"] = astrid.Id;
            }
            if (me != null && _invited.Add(me.Id))
                _requests.Add(new AllianceRequest { Key = _nextKey++, AllianceId = FindByTag("RVN").Id, UserId = me.Id, Date = Now() });
        }

        private UserState NewUser(string login, string name)
        {
            var u = _server.GetOrCreateUser(login);
            u.Name = name;
            _invited.Add(u.Id);
            return u;
        }

        private AllianceState NewAlliance(string name, string tag, UserState leader)
        {
            var al = new AllianceState { Id = _nextId++, Name = name, Tag = tag };
            _alliances[al.Id] = al;
            Join(al, leader, 1);
            return al;
        }

        private void Join(AllianceState al, UserState u, int role)
        {
            al.Roles[u.Id] = role;
            _memberOf[u.Id] = al;
            _requests.RemoveAll(r => r.UserId == u.Id);
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private AllianceState FindByName(string name)
        {
            foreach (var al in _alliances.Values)
            {
                if (string.Equals(al.Name, (name ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                    return al;
            }
            return null;
        }

        private AllianceState FindByTag(string tag)
        {
            foreach (var al in _alliances.Values)
            {
                if (string.Equals(al.Tag, (tag ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase))
                    return al;
            }
            return null;
        }

        private AllianceState Of(UserState u)
        {
            AllianceState al;
            return _memberOf.TryGetValue(u.Id, out al) ? al : null;
        }


        /// <summary>
        /// The user's alliance; UserError.AllianceMember (136) when none.
        /// </summary>
        private AllianceState Mine(Context c)
        {
            var al = Of(c.User);
            if (al == null)
                c.Error(136);
            return al;
        }

        /// <summary>
        /// The user's alliance when the user leads it (or is a deputy, rank 4, with 'deputy'); else
        /// AllianceMember (136) or UserAllianceRole (143).
        /// </summary>
        private AllianceState Led(Context c, bool deputy)
        {
            var al = Mine(c);
            if (al == null)
                return null;
            int role = al.Roles[c.User.Id];
            if (role == 1 || (deputy && role == 2))
                return al;
            c.Error(143);
            return null;
        }

        private JsonObject UserJson(UserState u)
        {
            var o = (JsonObject)u.ProfileEvent()["usr"].DeepClone();
            var al = Of(u);
            if (al != null)
                o["aln"] = new JsonObject { ["aid"] = al.Id, ["n"] = al.Name, ["tg"] = al.Tag, ["g"] = al.Gerb };
            return o;
        }

        private JsonObject MemberJson(AllianceState al, int userId)
        {
            return new JsonObject { ["usr"] = UserJson(_server.FindUser(userId)), ["r"] = al.Roles[userId] };
        }

        private JsonArray Members(AllianceState al)
        {
            var list = new JsonArray();
            foreach (var id in al.Roles.Keys)
                list.Add(MemberJson(al, id));
            return list;
        }

        private JsonObject AllianceJson(AllianceState al, UserState viewer, bool members)
        {
            int leader = 0, power = 0, role;
            foreach (var p in al.Roles)
            {
                if (p.Value == 1)
                    leader = p.Key;
                power += _server.FindUser(p.Key).Power;
            }
            var o = new JsonObject
            {
                ["aid"] = al.Id, ["n"] = al.Name, ["tg"] = al.Tag, ["d"] = al.Description, ["lng"] = al.Language, ["g"] = al.Gerb,
                ["ld"] = UserJson(_server.FindUser(leader)), ["mr"] = al.Roles.TryGetValue(viewer.Id, out role) ? role : 0,
                ["st"] = al.Status, ["mc"] = al.Roles.Count, ["mm"] = MaxMembers, ["pwr"] = power, ["rp"] = al.Id
            };
            if (members)
                o["mmb"] = Members(al);
            return o;
        }

        private JsonObject WallMessage(UserState u, string text)
        {
            return new JsonObject { ["wkk"] = _nextKey++, ["m"] = text, ["dt"] = Now(), ["uid"] = u.Id };
        }

        private JsonObject WallJson(JsonObject m)
        {
            var o = (JsonObject)m.DeepClone();
            o["usr"] = UserJson(_server.FindUser((int)m["uid"]));
            return o;
        }

        private JsonObject HelpJson(HelpRequest h)
        {
            return new JsonObject
            {
                ["hid"] = h.Id, ["tp"] = h.Type, ["usr"] = UserJson(_server.FindUser(h.UserId)), ["pk"] = h.ProcessKey, ["cid"] = h.CityId,
                ["bid"] = h.BuildingId, ["rt"] = h.ResearchId, ["l"] = h.Level, ["hc"] = h.Helpers, ["mh"] = MaxHelpers,
                ["t"] = 3600, ["s"] = 3600
            };
        }

        /// <summary>
        /// The events of the user's alliance: alliance, members, market, points and the others' help
        /// requests; aln.rmv when the user is in none.
        /// </summary>
        private void AllianceEvents(UserState u, List<JsonObject> events, bool joined)
        {
            var al = Of(u);
            if (al == null)
            {
                if (!joined)
                    events.Add(new JsonObject { ["e"] = "aln.rmv" });
                return;
            }
            events.Add(new JsonObject { ["e"] = "aln.add", ["aln"] = AllianceJson(al, u, true) });
            events.Add(new JsonObject { ["e"] = "mmb.add", ["mmb"] = Members(al) });
            var items = new JsonArray();
            foreach (var p in al.Items)
                items.Add(new JsonObject { ["iid"] = p.Key, ["c"] = p.Value });
            events.Add(new JsonObject { ["e"] = "sit.upd", ["itm"] = items });
            events.Add(new JsonObject { ["e"] = "shc.upd", ["c"] = al.History.Count });
            events.Add(new JsonObject { ["e"] = "aln.vpn", ["vpn"] = Valour(u) });
            var help = new JsonArray();
            foreach (var h in _help)
            {
                if (h.UserId != u.Id && Of(_server.FindUser(h.UserId)) == al && !h.HelpedBy.Contains(u.Id))
                    help.Add(HelpJson(h));
            }
            events.Add(new JsonObject { ["e"] = "hur.add", ["hur"] = help });
            events.Add(PointsEvent(u));
        }

        /// <summary>
        /// The help points earned (cpn.upd), counted over a day.
        /// </summary>
        private JsonObject PointsEvent(UserState u)
        {
            var earned = Earned(u);
            return new JsonObject { ["e"] = "cpn.upd", ["lp"] = earned[0], ["vp"] = earned[1], ["t"] = 86400, ["s"] = 86400 };
        }

        private int[] Earned(UserState u)
        {
            int[] earned;
            if (!_earned.TryGetValue(u.Id, out earned))
                _earned[u.Id] = earned = new int[2];
            return earned;
        }

        private int Valour(UserState u)
        {
            int v;
            return _valour.TryGetValue(u.Id, out v) ? v : 0;
        }

        private void WriteState(UserState u, DateTime now, List<JsonObject> events)
        {
            lock (this)
            {
                if (Of(u) != null)
                    AllianceEvents(u, events, true);
            }
        }

        /// <summary>
        /// The user's short request list (ral.upd): alliances asked (tp 1) and alliances inviting (tp 2).
        /// </summary>
        private JsonObject ShortRequests(UserState u)
        {
            var sent = new JsonArray();
            var got = new JsonArray();
            foreach (var r in _requests)
            {
                if (r.UserId == u.Id)
                    (r.FromUser ? sent : got).Add(r.AllianceId);
            }
            var list = new JsonArray
            {
                new JsonObject { ["tp"] = 1, ["als"] = sent },
                new JsonObject { ["tp"] = 2, ["als"] = got }
            };
            return new JsonObject { ["e"] = "ral.upd", ["rqs"] = list };
        }

        /// <summary>
        /// A request as its side sees it: tp 1 for the side that sent it, 2 for the side that got it;
        /// "usr" is the other side: the user for the alliance, the alliance's leader (with "aln") for
        /// the user.
        /// </summary>
        private JsonObject RequestJson(AllianceRequest r, bool userSide)
        {
            var al = _alliances[r.AllianceId];
            int other = r.UserId;
            if (userSide)
            {
                foreach (var p in al.Roles)
                {
                    if (p.Value == 1)
                        other = p.Key;
                }
            }
            return new JsonObject
            {
                ["rk"] = r.Key, ["tp"] = r.FromUser == userSide ? 1 : 2, ["usr"] = UserJson(_server.FindUser(other)),
                ["aln"] = AllianceJson(_alliances[r.AllianceId], _server.FindUser(r.UserId), false), ["dt"] = r.Date
            };
        }

        private void SendAlliances(Context c, List<AllianceState> list, int total)
        {
            var o = c.Send("aln.lst");
            o["ac"] = total;
            var als = new JsonArray();
            foreach (var al in list)
                als.Add(AllianceJson(al, c.User, false));
            o["als"] = als;
        }

        private void List(Context c)
        {
            var all = new List<AllianceState>(_alliances.Values);
            int from = Math.Min(Math.Max(0, c.Int("f")), all.Count);
            SendAlliances(c, all.GetRange(from, Math.Min(Math.Max(0, c.Int("c")), all.Count - from)), all.Count);
        }

        private void Search(Context c)
        {
            var text = (c.Str("m") ?? string.Empty).ToLowerInvariant();
            var found = new List<AllianceState>();
            foreach (var al in _alliances.Values)
            {
                if (al.Name.ToLowerInvariant().Contains(text) || al.Tag.ToLowerInvariant().Contains(text))
                    found.Add(al);
            }
            SendAlliances(c, found, found.Count);
        }

        /// <summary>
        /// Founds an alliance led by the user for the money price. A name or tag in use is
        /// CommonError.Parameters (4).
        /// </summary>
        private void Create(Context c)
        {
            if (Of(c.User) != null)
            {
                c.Error(138);
                return;
            }
            var name = (c.Str("n") ?? string.Empty).Trim();
            var tag = (c.Str("t") ?? string.Empty).Trim();
            if (name.Length == 0 || tag.Length == 0 || FindByName(name) != null || FindByTag(tag) != null)
            {
                c.Error(4);
                return;
            }
            if (!UserHandlers.PayMoney(c, CreatePrice))
                return;
            var al = NewAlliance(name, tag, c.User);
            al.Gerb = c.Str("g") ?? al.Gerb;
            al.Description = c.Str("d") ?? string.Empty;
            al.Language = c.Str("l") ?? al.Language;
            if (Of(_erik) == null)
                _requests.Add(new AllianceRequest { Key = _nextKey++, AllianceId = al.Id, UserId = _erik.Id, FromUser = true, Date = Now() });
            AllianceEvents(c.User, c.Events, true);
            c.Events.Add(ShortRequests(c.User));
        }

        /// <summary>
        /// The leader disbands the alliance: every member leaves it.
        /// </summary>
        private void Delete(Context c)
        {
            var al = Led(c, false);
            if (al == null)
                return;
            foreach (var id in al.Roles.Keys)
                _memberOf.Remove(id);
            _alliances.Remove(al.Id);
            _requests.RemoveAll(r => r.AllianceId == al.Id);
            c.Send("aln.rmv");
        }

        private void Info(Context c)
        {
            AllianceState al;
            if (!_alliances.TryGetValue(c.Int("aid"), out al))
            {
                c.Error(4);
                return;
            }
            c.Send("aln.inf")["aln"] = AllianceJson(al, c.User, true);
        }

        private void Change(Context c, Action<AllianceState> change)
        {
            var al = Led(c, true);
            if (al == null)
                return;
            change(al);
            c.Send("aln.upd")["aln"] = AllianceJson(al, c.User, false);
        }

        private void ChangeStatus(Context c)
        {
            int status = c.Int("sid");
            if (status < 1 || status > 3)
            {
                c.Error(4);
                return;
            }
            Change(c, al => al.Status = status);
        }

        /// <summary>
        /// Renames, paid as Pay says; a name or tag another alliance holds is
        /// UserWarning.WarningAllianceNameTagExists (1033).
        /// </summary>
        private void ChangeNameAndTag(Context c)
        {
            var name = (c.Str("n") ?? string.Empty).Trim();
            var tag = (c.Str("t") ?? string.Empty).Trim();
            var mine = Of(c.User);
            var byName = FindByName(name);
            var byTag = FindByTag(tag);
            if (name.Length == 0 || tag.Length == 0 || (byName != null && byName != mine) || (byTag != null && byTag != mine))
            {
                c.Error(name.Length == 0 || tag.Length == 0 ? 4 : 1033);
                return;
            }
            if (Led(c, true) == null || !Pay(c, 14))
                return;
            Change(c, al =>
            {
                al.Name = name;
                al.Tag = tag;
            });
        }

        /// <summary>
        /// Pays a change: the item's money price when "m" is 1, else one of the item (ItemNotEnough, 107).
        /// </summary>
        private static bool Pay(Context c, int itemId)
        {
            if (c.Flag("m"))
                return UserHandlers.PayMoney(c, ItemHandlers.Price(itemId));
            int have;
            if (!c.User.Items.TryGetValue(itemId, out have) || have == 0)
            {
                c.Error(107);
                return false;
            }
            c.User.Items[itemId] = have - 1;
            c.Send("itm.upd")["itm"] = new JsonArray(new JsonObject { ["iid"] = itemId, ["c"] = have - 1 });
            return true;
        }

        private void ChangeGerb(Context c)
        {
            if (Led(c, true) == null || !Pay(c, 39))
                return;
            Change(c, al => al.Gerb = c.Str("g") ?? al.Gerb);
        }

        private void AllianceRequests(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            var list = new JsonArray();
            foreach (var r in _requests)
            {
                if (r.AllianceId == al.Id)
                    list.Add(RequestJson(r, false));
            }
            c.Send("rqa.add")["rqs"] = list;
        }

        private void UserRequests(Context c)
        {
            var list = new JsonArray();
            foreach (var r in _requests)
            {
                if (r.UserId == c.User.Id)
                    list.Add(RequestJson(r, true));
            }
            c.Send("rqu.add")["rqs"] = list;
        }

        /// <summary>
        /// Asks to join "aid": an open alliance takes the user at once, a closed one keeps the request.
        /// </summary>
        private void SendRequest(Context c)
        {
            AllianceState al;
            if (!_alliances.TryGetValue(c.Int("aid"), out al) || al.Status == 3)
            {
                c.Error(4);
                return;
            }
            if (Of(c.User) != null)
            {
                c.Error(138);
                return;
            }
            if (_requests.Exists(r => r.UserId == c.User.Id && r.AllianceId == al.Id))
            {
                c.Error(142);
                return;
            }
            if (al.Status == 1)
            {
                Join(al, c.User, 5);
                AllianceEvents(c.User, c.Events, true);
            }
            else
            {
                _requests.Add(new AllianceRequest { Key = _nextKey++, AllianceId = al.Id, UserId = c.User.Id, FromUser = true, Date = Now() });
            }
            c.Events.Add(ShortRequests(c.User));
        }

        /// <summary>
        /// Finds the request "mkk" the user may act on: on the user's side (their own request or an
        /// invitation to them) or on the alliance's side (the leader's or a deputy's), of the given
        /// direction. Else CommonError.Parameters (4).
        /// </summary>
        private AllianceRequest FindRequest(Context c, bool userSide, bool fromUser)
        {
            int key = c.Int("mkk");
            var r = _requests.Find(x => x.Key == key && x.FromUser == fromUser);
            var al = Of(c.User);
            if (r != null && (userSide ? r.UserId == c.User.Id
                : al != null && r.AllianceId == al.Id && (al.Roles[c.User.Id] == 1 || al.Roles[c.User.Id] == 2)))
                return r;
            c.Error(4);
            return null;
        }

        /// <summary>
        /// Cancels or declines a request without a join; the user's side hears ral.upd and rta.rmv, the
        /// alliance's side rba.rmv.
        /// </summary>
        private void CloseRequest(Context c, bool userSide, bool fromUser)
        {
            var r = FindRequest(c, userSide, fromUser);
            if (r == null)
                return;
            _requests.Remove(r);
            var key = new JsonArray(new JsonObject { ["rk"] = r.Key });
            if (userSide)
            {
                c.Events.Add(ShortRequests(c.User));
                c.Send("rta.rmv")["rqs"] = key;
            }
            else
            {
                c.Send("rba.rmv")["rqs"] = key;
            }
        }

        private void AcceptMember(Context c)
        {
            var r = FindRequest(c, false, true);
            if (r == null)
                return;
            var al = _alliances[r.AllianceId];
            var user = _server.FindUser(r.UserId);
            _requests.Remove(r);
            c.Send("rba.rmv")["rqs"] = new JsonArray(new JsonObject { ["rk"] = r.Key });
            if (Of(user) != null)
            {
                c.Error(138);
                return;
            }
            Join(al, user, 5);
            c.Send("mmb.add")["mmb"] = Members(al);
        }

        private void ConfirmInvitation(Context c)
        {
            var r = FindRequest(c, true, false);
            if (r == null)
                return;
            if (Of(c.User) != null)
            {
                c.Error(138);
                return;
            }
            Join(_alliances[r.AllianceId], c.User, 5);
            AllianceEvents(c.User, c.Events, true);
            c.Events.Add(ShortRequests(c.User));
            c.Send("rta.rmv")["rqs"] = new JsonArray(new JsonObject { ["rk"] = r.Key });
        }

        /// <summary>
        /// Invites "uid"; UserNotFound (101), UserWarning.UserInOtherAlliance (1043) or, when a request
        /// between them is pending, AllianceRequestToUserExists (1059).
        /// </summary>
        private void Invite(Context c)
        {
            var al = Led(c, true);
            if (al == null)
                return;
            var user = _server.FindUser(c.Int("uid"));
            if (user == null)
            {
                c.Error(101);
                return;
            }
            if (Of(user) != null)
            {
                c.Error(1043);
                return;
            }
            if (_requests.Exists(r => r.UserId == user.Id && r.AllianceId == al.Id))
            {
                c.Error(1059);
                return;
            }
            _requests.Add(new AllianceRequest { Key = _nextKey++, AllianceId = al.Id, UserId = user.Id, Date = Now() });
        }

        /// <summary>
        /// A leader with other members must hand over leadership first (UserAllianceRole, 143).
        /// </summary>
        private void Leave(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            if (al.Roles[c.User.Id] == 1 && al.Roles.Count > 1)
            {
                c.Error(143);
                return;
            }
            al.Roles.Remove(c.User.Id);
            _memberOf.Remove(c.User.Id);
            if (al.Roles.Count == 0)
                _alliances.Remove(al.Id);
            c.Send("aln.rmv");
        }

        private int Member(Context c, AllianceState al)
        {
            int id = c.Int("uid");
            if (!al.Roles.ContainsKey(id) || id == c.User.Id)
            {
                c.Error(136);
                return 0;
            }
            return id;
        }

        /// <summary>
        /// The leader or a deputy expels a member of lower rank.
        /// </summary>
        private void RemoveMember(Context c)
        {
            var al = Led(c, true);
            if (al == null)
                return;
            int id = Member(c, al);
            if (id == 0)
                return;
            if (al.Roles[id] <= al.Roles[c.User.Id])
            {
                c.Error(143);
                return;
            }
            var gone = UserJson(_server.FindUser(id));
            al.Roles.Remove(id);
            _memberOf.Remove(id);
            c.Send("mmb.del")["usr"] = gone;
        }

        private void ChangeRole(Context c)
        {
            var al = Led(c, false);
            if (al == null)
                return;
            int id = Member(c, al);
            if (id == 0)
                return;
            int role = c.Int("rid");
            if (role < 2 || role > 5)
            {
                c.Error(143);
                return;
            }
            al.Roles[id] = role;
            c.Send("mmb.upd")["mmb"] = new JsonArray(MemberJson(al, id));
        }

        /// <summary>
        /// Hands leadership to a member; the old leader becomes a deputy (rank 4).
        /// </summary>
        private void ChangeLeader(Context c)
        {
            var al = Led(c, false);
            if (al == null)
                return;
            int id = Member(c, al);
            if (id == 0)
                return;
            al.Roles[id] = 1;
            al.Roles[c.User.Id] = 2;
            c.Send("mmb.upd")["mmb"] = new JsonArray(MemberJson(al, id), MemberJson(al, c.User.Id));
            c.Send("aln.upd")["aln"] = AllianceJson(al, c.User, false);
        }

        /// <summary>
        /// The wall of alliance "aid": anyone reads and writes it.
        /// </summary>
        private AllianceState Wall(Context c)
        {
            AllianceState al;
            if (_alliances.TryGetValue(c.Int("aid"), out al))
                return al;
            c.Error(4);
            return null;
        }

        private void WallList(Context c)
        {
            var al = Wall(c);
            if (al == null)
                return;
            var list = new JsonArray();
            foreach (var m in al.Wall)
                list.Add(WallJson(m));
            c.Send("wll.add")["wms"] = list;
        }

        private void WallAdd(Context c)
        {
            var text = c.Str("m") ?? string.Empty;
            var al = Wall(c);
            if (al == null)
                return;
            if (text.Trim().Length == 0)
            {
                c.Error(4);
                return;
            }
            var m = WallMessage(c.User, text);
            al.Wall.Add(m);
            c.Send("wll.add")["wms"] = new JsonArray(WallJson(m));
        }

        /// <summary>
        /// Removes the messages of "mkk": one's own, or any for the wall's leader or a deputy.
        /// </summary>
        private void WallRemove(Context c)
        {
            var al = Wall(c);
            if (al == null)
                return;
            var removed = new JsonArray();
            int role;
            if (!al.Roles.TryGetValue(c.User.Id, out role))
                role = 0;
            foreach (var node in c.Array("mkk") ?? new JsonArray())
            {
                int key = Context.ToInt(node);
                var m = al.Wall.Find(x => Context.ToInt(x["wkk"]) == key);
                if (m != null && ((role == 1 || role == 2) || (int)m["uid"] == c.User.Id))
                {
                    al.Wall.Remove(m);
                    removed.Add(new JsonObject { ["wkk"] = key });
                }
            }
            if (removed.Count == 0)
            {
                c.Error(4);
                return;
            }
            c.Send("wll.rmv")["wms"] = removed;
        }

        /// <summary>
        /// A mail from the leader or a deputy to all members: a system mail (SystemMailType.AllianceMessage, 11)
        /// with the title "t" and, in "ms", the text "m" and the sender, put into each member's mailbox (the
        /// sender's too), then answered by its echo.
        /// </summary>
        private void MessageToAll(Context c)
        {
            var al = Led(c, true);
            if (al == null)
                return;
            if ((c.Str("m") ?? string.Empty).Trim().Length == 0)
            {
                c.Error(4);
                return;
            }
            var ms = new JsonObject { ["m"] = c.Str("m"), ["usr"] = UserJson(c.User) }.ToJsonString();
            foreach (var id in al.Roles.Keys)
            {
                var events = id == c.User.Id ? c.Events : new List<JsonObject>();
                MailHandlers.AddSystemMail(_server, _server.FindUser(id), 11, new JsonObject { ["t"] = c.Str("t") ?? string.Empty, ["ms"] = ms }, events);
                if (id != c.User.Id)
                    _server.Push(id, events);
            }
        }

        private void ReadBattleMail(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            int from = Math.Min(Math.Max(0, c.Int("f")), al.BattleMail.Count);
            var list = new JsonArray();
            foreach (var m in al.BattleMail.GetRange(from, Math.Min(Math.Max(0, c.Int("c")), al.BattleMail.Count - from)))
                list.Add(m.DeepClone());
            c.Send("bat.add")["mal"] = list;
        }

        private void RemoveBattleMail(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            var m = al.BattleMail.Find(x => Context.ToInt(x["mkk"]) == c.Int("mkk"));
            if (m == null)
            {
                c.Error(4);
                return;
            }
            al.BattleMail.Remove(m);
            c.Send("bat.rmv")["mal"] = new JsonArray(m.DeepClone());
            c.Send("bat.cnt")["cnt"] = al.BattleMail.Count;
        }

        private void BattleMailCount(Context c)
        {
            var al = Mine(c);
            if (al != null)
                c.Send("bat.cnt")["cnt"] = al.BattleMail.Count;
        }

        /// <summary>
        /// The alliance's counts (AllianceStatisticsType): help requested and given, members' power.
        /// </summary>
        private void Statistics(Context c)
        {
            AllianceState al;
            if (!_alliances.TryGetValue(c.Int("aid"), out al))
            {
                c.Error(4);
                return;
            }
            int power = 0;
            foreach (var id in al.Roles.Keys)
                power += _server.FindUser(id).Power;
            c.Send("aln.sts")["sts"] = new JsonArray
            {
                new JsonObject { ["k"] = 1, ["v"] = al.HelpRequested },
                new JsonObject { ["k"] = 2, ["v"] = al.HelpConfirmed },
                new JsonObject { ["k"] = 16, ["v"] = power }
            };
        }

        /// <summary>
        /// Asks the alliance's help with the user's running job of the kind (its key under 'keyName');
        /// HelpRequestWrong (145) when there is no such job or help was asked already.
        /// </summary>
        private void AskHelp(Context c, int type, string kind, string keyName)
        {
            var al = Mine(c);
            if (al == null)
                return;
            var job = c.User.FindJob(kind, c.Int(keyName));
            if (job == null || _help.Exists(h => h.UserId == c.User.Id && h.ProcessKey == job.Key))
            {
                c.Error(145);
                return;
            }
            var help = new HelpRequest
            {
                Id = _nextKey++, UserId = c.User.Id, Type = type, ProcessKey = job.Key, CityId = c.Int("cid"), BuildingId = job.Int("bid"),
                ResearchId = job.Int("rid"), Level = job.Int("l")
            };
            _help.Add(help);
            al.HelpRequested++;
            c.Send("hrq.add")["hrq"] = new JsonArray(HelpJson(help));
        }

        /// <summary>
        /// Helps the requests of "k" (other members', not helped yet) and gives loyalty and valour
        /// points for each, up to the day's maxima; HelpRequestWrong (145) when none can be helped.
        /// </summary>
        private void GiveHelp(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            var done = new JsonArray();
            foreach (var node in c.Array("k") ?? new JsonArray())
            {
                int id = Context.ToInt(node);
                var h = _help.Find(x => x.Id == id);
                if (h == null || h.UserId == c.User.Id || Of(_server.FindUser(h.UserId)) != al || !h.HelpedBy.Add(c.User.Id))
                    continue;
                h.Helpers++;
                al.HelpConfirmed++;
                if (h.Helpers >= MaxHelpers)
                    _help.Remove(h);
                done.Add(new JsonObject { ["hid"] = id });
            }
            if (done.Count == 0)
            {
                c.Error(145);
                return;
            }
            var earned = Earned(c.User);
            int loyalty = Math.Min(LoyaltyPerHelp * done.Count, MaxLoyalty - earned[0]);
            int valour = Math.Min(ValourPerHelp * done.Count, MaxValour - earned[1]);
            earned[0] += loyalty;
            earned[1] += valour;
            c.User.LoyaltyPoints += loyalty;
            _valour[c.User.Id] = Valour(c.User) + valour;
            c.Send("hur.del")["ids"] = done;
            c.Events.Add(PointsEvent(c.User));
            c.Send("usr.lpn")["lpn"] = c.User.LoyaltyPoints;
            c.Send("aln.vpn")["vpn"] = Valour(c.User);
        }

        /// <summary>
        /// The titles given, by dignity id, once the ended ones are dropped.
        /// </summary>
        private Dictionary<int, (int User, long End)> Titles()
        {
            foreach (var id in _dignities.Where(p => p.Value.End <= Now()).Select(p => p.Key).ToList())
                _dignities.Remove(id);
            return _dignities;
        }

        private JsonObject DignityJson(int id)
        {
            var o = new JsonObject { ["did"] = id, ["pkk"] = 0, ["st"] = 0, ["t"] = 0, ["S"] = 0 };
            (int User, long End) title;
            if (Titles().TryGetValue(id, out title))
            {
                o["pkk"] = 1;
                o["st"] = title.End;
                o["t"] = title.End - Now();
                o["S"] = TitleSeconds;
                o["usr"] = UserJson(_server.FindUser(title.User));
            }
            return o;
        }

        /// <summary>
        /// Tells the holder of a title the event (dgn.add, dgn.del) and those who watch the holder's city
        /// the city as it is now.
        /// </summary>
        private void TellTitle(JsonObject e)
        {
            var holder = _server.FindUser(Context.ToInt(e["usr"]["uid"]));
            _server.Push(holder.Id, new List<JsonObject> { e });
            KingdomHandlers.Notify(_server, _server.World.At(_server, holder.X, holder.Y, holder.KingdomId));
        }

        private void Dignities(Context c, string e, bool unusedOnly)
        {
            var list = new JsonArray();
            foreach (var id in DignityIds)
            {
                if (!unusedOnly || !Titles().ContainsKey(id))
                    list.Add(DignityJson(id));
            }
            c.Send(e)["dgn"] = list;
        }

        /// <summary>
        /// The king gives dignity "did" to user "uid" for its time: DignityNotFound (165), DignityExists (164)
        /// when it or the user holds one already; anyone else is WonderAllianceOther (1082).
        /// </summary>
        private void SetDignity(Context c)
        {
            int id = c.Int("did"), role;
            var user = _server.FindUser(c.Int("uid"));
            if (Wonder == null || !Wonder.Roles.TryGetValue(c.User.Id, out role) || role != 1)
            {
                c.Error(1082);
                return;
            }
            if (Array.IndexOf(DignityIds, id) < 0 || user == null)
            {
                c.Error(165);
                return;
            }
            if (Titles().ContainsKey(id) || _dignities.Values.Any(t => t.User == user.Id))
            {
                c.Error(164);
                return;
            }
            _dignities[id] = (user.Id, Now() + TitleSeconds);
            var o = DignityJson(id);
            o["e"] = "dgn.add";
            TellTitle(o);
            Dignities(c, "dgu.add", true);
        }

        /// <summary>
        /// The kingdom's wonder: held (WonderLocationState.Captured, 4) by the alliance that took it last, free
        /// (1) once that alliance is gone.
        /// </summary>
        private void WonderState(Context c)
        {
            var o = c.Send("wns.upd");
            o["sid"] = Wonder != null ? 4 : 1;
            o["sts"] = 0;
            o["aid"] = Wonder != null ? Wonder.Id : 0;
        }

        /// <summary>
        /// The units a defender keeps at the wonder: 10 warriors (unit 1).
        /// </summary>
        private static readonly Dictionary<int, int> DefenderUnits = new Dictionary<int, int> { { 1, 10 } };

        private void WonderDefenders(Context c)
        {
            var list = new JsonArray();
            foreach (var p in _defenders)
            {
                list.Add(new JsonObject
                {
                    ["rid"] = p.Key, ["dkk"] = list.Count + 1, ["usr"] = UserJson(_server.FindUser(p.Value)),
                    ["unt"] = MarchHandlers.UnitList(DefenderUnits)
                });
            }
            var o = c.Send("wnd.def");
            o["cid"] = 0;
            o["def"] = list;
            o["dfl"] = new JsonObject { ["rid"] = string.Empty, ["unt"] = new JsonArray() };
        }

        /// <summary>
        /// Sends a defender home: its owner or a member of the wonder's alliance may (else
        /// UserWarning.WonderAllianceOther, 1082; one not found is DefenderNotFound, 1052).
        /// </summary>
        private void RemoveDefender(Context c)
        {
            int owner;
            var id = c.Str("rid") ?? string.Empty;
            if (!_defenders.TryGetValue(id, out owner) || (owner != c.User.Id && Of(c.User) != Wonder))
            {
                c.Error(owner == 0 ? 1052 : 1082);
                return;
            }
            _defenders.Remove(id);
            c.Send("wnd.upd");
        }

        private static JsonObject ItemsEvent(int id, int count)
        {
            return new JsonObject { ["e"] = "sit.upd", ["itm"] = new JsonArray(new JsonObject { ["iid"] = id, ["c"] = count }) };
        }

        private void AddHistory(Context c, AllianceState al, int action, int id, int count, int price)
        {
            var h = new JsonObject
            {
                ["a"] = action, ["iid"] = id, ["c"] = count, ["p"] = price, ["usr"] = UserJson(c.User), ["dt"] = Now()
            };
            al.History.Add(h);
            c.Send("shi.add")["hst"] = new JsonArray(h.DeepClone());
            c.Send("shc.upd")["c"] = al.History.Count;
        }

        /// <summary>
        /// Orders "c" of item "iid" into the alliance's market for the user's valour points (action 1).
        /// </summary>
        private void Order(Context c)
        {
            var al = Mine(c);
            int price, count = c.Int("c");
            if (al == null)
                return;
            if ((price = MarketPrice(c.Int("iid"), "valourPoints")) <= 0 || count <= 0)
            {
                c.Error(106);
                return;
            }
            if (Valour(c.User) < price * count)
            {
                c.Error(4);
                return;
            }
            int id = c.Int("iid"), have;
            _valour[c.User.Id] = Valour(c.User) - price * count;
            al.Items[id] = (al.Items.TryGetValue(id, out have) ? have : 0) + count;
            c.Send("aln.vpn")["vpn"] = Valour(c.User);
            c.Events.Add(ItemsEvent(id, al.Items[id]));
            AddHistory(c, al, 1, id, count, price * count);
        }

        /// <summary>
        /// Buys "c" of item "iid" from the alliance's market for loyalty points (action 2): ItemNotEnough
        /// (107), LoyaltyPointsNotEnough (151).
        /// </summary>
        private void Buy(Context c)
        {
            var al = Mine(c);
            int price, have, count = c.Int("c"), id = c.Int("iid");
            if (al == null)
                return;
            if ((price = MarketPrice(id, "loyaltyPoints")) <= 0 || count <= 0 || !al.Items.TryGetValue(id, out have) || have < count)
            {
                c.Error(107);
                return;
            }
            if (c.User.LoyaltyPoints < price * count)
            {
                c.Error(151);
                return;
            }
            c.User.LoyaltyPoints -= price * count;
            al.Items[id] = have - count;
            int mine;
            c.User.Items[id] = (c.User.Items.TryGetValue(id, out mine) ? mine : 0) + count;
            c.Send("usr.lpn")["lpn"] = c.User.LoyaltyPoints;
            c.Events.Add(ItemsEvent(id, al.Items[id]));
            c.Send("itm.upd")["itm"] = new JsonArray(new JsonObject { ["iid"] = id, ["c"] = c.User.Items[id] });
            AddHistory(c, al, 2, id, count, price * count);
        }

        private void ShopHistory(Context c)
        {
            var al = Mine(c);
            if (al == null)
                return;
            int from = Math.Min(Math.Max(0, c.Int("f")), al.History.Count);
            var list = new JsonArray();
            foreach (var h in al.History.GetRange(from, Math.Min(Math.Max(0, c.Int("c")), al.History.Count - from)))
                list.Add(h.DeepClone());
            c.Send("shi.add")["hst"] = list;
            c.Send("shc.upd")["c"] = al.History.Count;
        }
    }
}
