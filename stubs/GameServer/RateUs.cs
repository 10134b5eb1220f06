// Plain stand-in for the game's server: the rate-us request and answer (client's UserPlugin, usr.rtu / act.rtu),
// and the changes the server makes on its own and pushes to the user's open game connections (Pushes), an
// achievement's progress among them.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;

namespace GameServer
{
    internal class RateUsState
    {
        /// <summary>
        /// The reason of the request the server has sent and not yet had answered; 0 when none.
        /// </summary>
        public int Pending;
        public readonly List<int> Ratings = new List<int>();
    }

    internal static class RateUsHandlers
    {
        private static readonly ConditionalWeakTable<UserState, RateUsState> States = new ConditionalWeakTable<UserState, RateUsState>();

        public static void Register(Server s)
        {
            s.On("act.rtu", Answer);
        }

        public static RateUsState State(UserState u)
        {
            return States.GetValue(u, _ => new RateUsState());
        }

        /// <summary>
        /// act.rtu: "r" the stars (0 = later, up to 5), "t" the reason of the request it answers. An answer to
        /// no request of that reason is CommonError.Parameters (4); stars out of 0..5 are
        /// UserWarning.InvalidRatingInRateUs (1076). Answered with the echo.
        /// </summary>
        private static void Answer(Context c)
        {
            var state = State(c.User);
            if (state.Pending == 0 || state.Pending != c.Int("t"))
            {
                c.Error(4);
                return;
            }
            int stars = c.Int("r");
            if (stars < 0 || stars > 5)
            {
                c.Error(1076);
                return;
            }
            state.Ratings.Add(stars);
            state.Pending = 0;
        }
    }

    /// <summary>
    /// Changes the server makes on its own (an operator's or a test's call), pushed at once to the user's open
    /// game connections as the events the client's plugins listen for.
    /// </summary>
    public static class Pushes
    {
        /// <summary>
        /// Tells the user its power as its state counts it: pwr.upd.
        /// </summary>
        public static void Power(Server s, int userId)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
            {
                s.Push(userId, new List<JsonObject> { u.PowerEvent() });
            }
        }

        /// <summary>
        /// Adds the amount to one resource of the city: rss.upd.
        /// </summary>
        public static void Resource(Server s, int userId, int resourceId, int amount)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
            {
                var events = new List<JsonObject>();
                u.Pay(new Dictionary<int, int> { [resourceId] = amount }, events, -1);
                s.Push(userId, events);
            }
        }

        /// <summary>
        /// Gives the user count of an item (an operator's present): itm.add, or itm.upd when it has some.
        /// </summary>
        public static void Items(Server s, int userId, int itemId, int count)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
            {
                var events = new List<JsonObject>();
                ItemHandlers.Give(u, itemId, count, events);
                s.Push(userId, events);
            }
        }

        /// <summary>
        /// Asks the user to rate the game for the given reason (not 0): usr.rtu.
        /// </summary>
        public static void RateUsRequest(Server s, int userId, int reason)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
            {
                RateUsHandlers.State(u).Pending = reason;
                s.Push(userId, new List<JsonObject> { new JsonObject { ["e"] = "usr.rtu", ["t"] = reason } });
            }
        }

        /// <summary>
        /// Tells the user an achievement's progress: the steps the server counts (100 = won) and those last
        /// reported to the sign-in service: ach.upd.
        /// </summary>
        public static void Achievement(Server s, int userId, int id, string serviceId, int steps, int reported)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
                s.Push(userId, new List<JsonObject> { new JsonObject { ["e"] = "ach.upd", ["aid"] = id, ["gid"] = serviceId, ["ss"] = steps, ["cs"] = reported, ["v"] = steps } });
        }

        /// <summary>
        /// The ratings the user has sent, in order.
        /// </summary>
        public static List<int> Ratings(Server s, int userId)
        {
            var u = s.FindUser(userId);
            lock (u.Lock)
                return new List<int>(RateUsHandlers.State(u).Ratings);
        }
    }
}
