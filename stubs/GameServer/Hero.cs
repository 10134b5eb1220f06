// Plain stand-in for the game's server: the city's hero (client's HeroPlugin). The hero goes in "her":
// { "hid", "n" name, "l" level, "xp", "fp" free skill points, "sid" skin, "sx" sex, "st" state
// (HeroStateType), "skl" [ { "k" skill id, "v" level } ], "arm" the worn armours (Forge.cs) }, next to "cid".
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class HeroHandlers
    {
        /// <summary>
        /// The item type of the hero experience items (ItemType.HeroXp); item ids of the dictionary: skills
        /// reset, hero rename, hero skin.
        /// </summary>
        private const int XpItem = 2;
        private const int ResetItem = 4;
        private const int RenameItem = 11;
        private const int SkinItem = 13;

        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) => events.Add(Event("her.add", u)));
            s.On("act.hrn", Rename);
            s.On("act.hru", UpgradeSkill);
            s.On("act.hrs", UpdateSkin);
            s.On("act.hrr", ResetSkills);
            s.On("act.gaa2", AddArmor);
            s.On("act.gar2", RemoveArmor);
        }

        public static JsonObject Event(string e, UserState u)
        {
            var h = u.Hero;
            var skills = new JsonArray();
            foreach (var p in h.Skills)
                skills.Add(new JsonObject { ["k"] = p.Key, ["v"] = p.Value });
            var arm = new JsonArray();
            foreach (var a in ForgeHandlers.Get(u).Worn.Values)
                arm.Add(a.ToJson());
            var her = new JsonObject
            {
                ["hid"] = 1, ["n"] = h.Name, ["l"] = h.Level, ["xp"] = h.Xp, ["fp"] = h.FreePoints, ["sid"] = h.SkinId,
                ["sx"] = h.Sex, ["st"] = h.State, ["skl"] = skills, ["arm"] = arm
            };
            return new JsonObject { ["e"] = e, ["cid"] = UserState.CityId, ["her"] = her };
        }

        /// <summary>
        /// Takes the item's money price when "m" is set, else one of the item.
        /// </summary>
        private static bool PayWithItem(Context c, int itemId)
        {
            return ItemHandlers.Pay(c, itemId);
        }

        private static void Rename(Context c)
        {
            if (!PayWithItem(c, RenameItem))
                return;
            c.User.Hero.Name = c.Str("n") ?? c.User.Hero.Name;
            c.Events.Add(Event("her.prf", c.User));
        }

        /// <summary>
        /// One level more of skill "sid" for one free point (UserError.HersoSkillRequirementNotFound, 144,
        /// when none is left).
        /// </summary>
        private static void UpgradeSkill(Context c)
        {
            var h = c.User.Hero;
            if (h.FreePoints <= 0)
            {
                c.Error(144);
                return;
            }
            int level;
            h.Skills.TryGetValue(c.Int("sid"), out level);
            h.Skills[c.Int("sid")] = level + 1;
            h.FreePoints--;
            c.Events.Add(Event("her.prf", c.User));
        }

        private static void UpdateSkin(Context c)
        {
            if (!PayWithItem(c, SkinItem))
                return;
            c.User.Hero.SkinId = c.Int("sid");
            c.User.Hero.Sex = c.Int("hid");
            c.Events.Add(Event("her.prf", c.User));
        }

        private static void ResetSkills(Context c)
        {
            if (!PayWithItem(c, ResetItem))
                return;
            var h = c.User.Hero;
            foreach (var level in h.Skills.Values)
                h.FreePoints += level;
            h.Skills.Clear();
            c.Events.Add(Event("her.prf", c.User));
        }

        /// <summary>
        /// The hero puts on stored armour "akk" in slot "sid"; what the slot held goes back to the store.
        /// UserError.ObtainNotFound (104) for an armour not in store.
        /// </summary>
        private static void AddArmor(Context c)
        {
            var f = ForgeHandlers.Get(c.User);
            Armor armor;
            if (!f.Armors.TryGetValue(c.Int("akk"), out armor))
            {
                c.Error(104);
                return;
            }
            f.Armors.Remove(armor.Key);
            c.Send("arm.del")["arm"] = new JsonArray(armor.ToJson());
            Armor old;
            if (f.Worn.TryGetValue(c.Int("sid"), out old))
                Store(c, f, old);
            armor.Slot = c.Int("sid");
            f.Worn[armor.Slot] = armor;
            c.Events.Add(Event("her.arm", c.User));
        }

        private static void RemoveArmor(Context c)
        {
            var f = ForgeHandlers.Get(c.User);
            Armor armor;
            if (!f.Worn.TryGetValue(c.Int("sid"), out armor))
            {
                c.Error(104);
                return;
            }
            f.Worn.Remove(armor.Slot);
            Store(c, f, armor);
            c.Events.Add(Event("her.arm", c.User));
        }

        private static void Store(Context c, ForgeState f, Armor armor)
        {
            armor.Slot = 0;
            f.Armors[armor.Key] = armor;
            c.Send("arm.add")["arm"] = new JsonArray(armor.ToJson());
        }

        /// <summary>
        /// Called after an item is used: a hero experience item gives its value in xp.
        /// </summary>
        public static void ItemUsed(Context c, int itemId)
        {
            if (Context.ToInt(GameDictionary.Find("items", "_id", itemId)?["itemType"]) != XpItem)
                return;
            AddXp(c, ItemHandlers.Value(itemId));
        }

        /// <summary>
        /// Adds the hero's experience: the next level is reached at the "xp" of its row of the dictionary's
        /// heroLevels (the client's bars show the experience against it) and brings that row's "points" as free
        /// skill points and its "money", as the level's screen shows them.
        /// </summary>
        public static void AddXp(Context c, int xp)
        {
            var h = c.User.Hero;
            h.Xp += xp;
            JsonObject next;
            while ((next = GameDictionary.Find("heroLevels", "id", h.Level + 1)) != null && h.Xp >= Context.ToInt(next["xp"]))
            {
                h.Level++;
                h.FreePoints += Context.ToInt(next["points"]);
                c.User.Money += Context.ToInt(next["money"]);
                c.Events.Add(c.User.MoneyEvent());
            }
            c.Events.Add(Event("her.lvl", c.User));
        }
    }
}
