// Plain stand-in for the game's server: the city's hero (client's HeroPlugin). The hero goes in "her":
// { "hid", "n" name, "l" level, "xp", "fp" free skill points, "sid" skin, "sx" sex, "st" state
// (HeroStateType), "skl" [ { "sid" skill id, "l" level } ] }, next to "cid".
using System.Text.Json.Nodes;

namespace GameServer
{
    internal static class HeroHandlers
    {
        public static void Register(Server s)
        {
            s.StateWriters.Add((u, now, events) => events.Add(Event("her.add", u)));
            s.On("act.hrn", Rename);
            s.On("act.hru", UpgradeSkill);
            s.On("act.hrs", UpdateSkin);
            s.On("act.hrr", ResetSkills);
        }

        private static JsonObject Event(string e, UserState u)
        {
            var h = u.Hero;
            var skills = new JsonArray();
            foreach (var p in h.Skills)
                skills.Add(new JsonObject { ["sid"] = p.Key, ["l"] = p.Value });
            var her = new JsonObject
            {
                ["hid"] = 1, ["n"] = h.Name, ["l"] = h.Level, ["xp"] = h.Xp, ["fp"] = h.FreePoints, ["sid"] = h.SkinId,
                ["sx"] = h.Sex, ["st"] = h.State, ["skl"] = skills
            };
            return new JsonObject { ["e"] = e, ["cid"] = UserState.CityId, ["her"] = her };
        }

        private static void Rename(Context c)
        {
            if (c.Flag("m") && !UserHandlers.PayMoney(c, StartData.MoneyPrice))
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
            c.Events.Add(Event("her.lvl", c.User));
        }

        private static void UpdateSkin(Context c)
        {
            if (c.Flag("m") && !UserHandlers.PayMoney(c, StartData.MoneyPrice))
                return;
            c.User.Hero.SkinId = c.Int("sid");
            c.User.Hero.Sex = c.Int("hid");
            c.Events.Add(Event("her.prf", c.User));
        }

        private static void ResetSkills(Context c)
        {
            if (c.Flag("m") && !UserHandlers.PayMoney(c, StartData.MoneyPrice))
                return;
            var h = c.User.Hero;
            foreach (var level in h.Skills.Values)
                h.FreePoints += level;
            h.Skills.Clear();
            c.Events.Add(Event("her.lvl", c.User));
        }
    }
}
