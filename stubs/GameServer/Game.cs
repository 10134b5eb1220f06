// Plain stand-in for the game's server: commands of the client's GamePlugin (ping, request for changes).
using System;

namespace GameServer
{
    internal static class GameHandlers
    {
        public static void Register(Server s)
        {
            s.On("usr.png", c => c.Send("usr.png"));
            s.On("act.gch", Changes);
        }

        /// <summary>
        /// Sent by the client when one of its timers ends: jobs ending within the next second are finished
        /// too, so a client clock slightly ahead still gets its answer.
        /// </summary>
        private static void Changes(Context c)
        {
            if (c.User != null)
                c.User.CompleteDue(c.Server, DateTime.UtcNow.AddSeconds(1), c.Events);
        }
    }
}
