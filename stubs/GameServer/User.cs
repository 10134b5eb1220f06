// Plain stand-in for the game's server: the user's profile, money and bookmarks (client's UserPlugin).
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class UserHandlers
    {
        /// <summary>
        /// Item ids of the dictionary's player rename (ItemType.RenamePlayer) and avatar change (ItemType.UserAvatar).
        /// </summary>
        private const int RenameItem = 10;
        private const int AvatarItem = 43;
        /// <summary>
        /// How many bookmarks a user may keep (the dictionary's common 17, Bookmarks).
        /// </summary>
        private static readonly int Bookmarks = Context.ToInt(GameDictionary.Find("commons", "_id", 17)?["value"]);

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) =>
            {
                events.Add(u.ProfileEvent());
                events.Add(new JsonObject { ["e"] = "usr.upd", ["xp"] = u.Xp, ["lvl"] = u.Level });
                events.Add(u.MoneyEvent());
                events.Add(new JsonObject { ["e"] = "usr.lpn", ["lpn"] = u.LoyaltyPoints });
                events.Add(u.PowerEvent());
                events.Add(new JsonObject { ["e"] = "bkq.upd", ["bq"] = Bookmarks - u.Bookmarks.Count });
                foreach (var b in u.Bookmarks.Values)
                    events.Add(Bookmark("bkm.add", b));
            });
            s.On("act.unm", ChangeName);
            s.On("act.uph", ChangeAvatar);
            s.On("act.bka", AddBookmark);
            s.On("act.bku", UpdateBookmark);
            s.On("act.bkd", RemoveBookmark);
        }

        /// <summary>
        /// Takes the money price when "m" is set; UserError.MoneyNotEnough (122) when there is too little.
        /// </summary>
        public static bool PayMoney(Context c, int price)
        {
            if (c.User.Money < price)
            {
                c.Error(122);
                return false;
            }
            c.User.Money -= price;
            c.Events.Add(c.User.MoneyEvent());
            return true;
        }

        /// <summary>
        /// The first name a player gives himself (the acquaintance screen's) is free; after it, the rename item,
        /// or its money price when "m" is set.
        /// </summary>
        private static void ChangeName(Context c)
        {
            if ((c.Flag("m") || c.User.Named) && !ItemHandlers.Pay(c, RenameItem))
                return;
            c.User.Named = true;
            c.User.Name = c.Str("fn") ?? c.User.Name;
            c.Events.Add(c.User.ProfileEvent());
            ChatHandlers.Renamed(c);
        }

        /// <summary>
        /// Likewise the first avatar, while the player has none; after it, the avatar item or its money price.
        /// </summary>
        private static void ChangeAvatar(Context c)
        {
            if ((c.Flag("m") || c.User.Photo.Length > 0) && !ItemHandlers.Pay(c, AvatarItem))
                return;
            c.User.Photo = c.Str("ph") ?? string.Empty;
            c.Events.Add(c.User.ProfileEvent());
        }

        private static JsonObject Bookmark(string e, JsonObject b)
        {
            return new JsonObject { ["e"] = e, ["bkm"] = new JsonArray(b.DeepClone()) };
        }

        /// <summary>
        /// The user of the bookmarked location with its location: a city's owner, else only the location.
        /// </summary>
        private static JsonObject BookmarkOwner(Context c)
        {
            var at = c.Server.World.At(c.Server, c.Int("x"), c.Int("y"), c.Int("kid"));
            var owner = at["usr"] as JsonObject;
            if (owner != null && Context.ToInt(at["lid"]) == 3)
                return (JsonObject)owner.DeepClone();
            return new JsonObject { ["lcn"] = at };
        }

        private static void AddBookmark(Context c)
        {
            var b = new JsonObject
            {
                ["bkk"] = c.User.NextKey(), ["bt"] = c.Int("bt"), ["kid"] = c.Int("kid"), ["n"] = c.Str("n") ?? string.Empty,
                ["m"] = c.Str("m") ?? string.Empty, ["usr"] = BookmarkOwner(c)
            };
            c.User.Bookmarks[(int)b["bkk"]] = b;
            c.Events.Add(Bookmark("bkm.add", b));
            c.Send("bkq.upd")["bq"] = Bookmarks - c.User.Bookmarks.Count;
        }

        private static void UpdateBookmark(Context c)
        {
            JsonObject b;
            if (!c.User.Bookmarks.TryGetValue(c.Int("bkk"), out b))
            {
                c.Error(137);
                return;
            }
            b["bt"] = c.Int("bt");
            b["m"] = c.Str("m") ?? string.Empty;
            c.Events.Add(Bookmark("bkm.upd", b));
        }

        private static void RemoveBookmark(Context c)
        {
            JsonObject b;
            if (!c.User.Bookmarks.TryGetValue(c.Int("bkk"), out b))
            {
                c.Error(137);
                return;
            }
            c.User.Bookmarks.Remove(c.Int("bkk"));
            c.Events.Add(Bookmark("bkm.del", b));
            c.Send("bkq.upd")["bq"] = Bookmarks - c.User.Bookmarks.Count;
        }
    }
}
