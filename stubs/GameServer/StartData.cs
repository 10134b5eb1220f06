// Plain stand-in for the game's server: the ids and numbers a fresh user starts with. Building, unit and
// item ids must match the client's game dictionary, which gives the prices and times of the timed jobs.
namespace GameServer
{
    internal static class StartData
    {
        /// <summary>
        /// Building id of the castle (the city's main building).
        /// </summary>
        public const int CastleId = 1;

        /// <summary>
        /// { resource id (ResourceType), value, capacity }; the gains, and the capacity beyond this, follow the
        /// buildings (UserState.Count).
        /// </summary>
        public static readonly int[][] Resources =
        {
            new[] { 1, 5000, 20000 },
            new[] { 2, 5000, 20000 },
            new[] { 3, 2000, 20000 },
            new[] { 4, 5000, 20000 },
            new[] { 5, 1000, 20000 },
            new[] { 6, 1000, 20000 },
        };

        /// <summary>
        /// { building id, placement id, level }; the keys (bkk) are 1, 2, 3… in this order. As in the
        /// client's dictionary (Data/Resources/bundles/dictionary), a building's id is its BuildingType:
        /// castle 1 on placement 1, wood 2, stone 3, metal 4 and food 5 on resource placements 10-13,
        /// barracks 8 on inner placement 20; academy 9, forge 13 and warriors' palace 18 on inner placements 23-25;
        /// the command centre 16 (marches) on 22, the watchtower 6 on 2; the hospital 12 on 21.
        /// </summary>
        public static readonly int[][] Buildings =
        {
            new[] { CastleId, 1, 1 },
            new[] { 2, 10, 1 },
            new[] { 3, 11, 1 },
            new[] { 4, 12, 1 },
            new[] { 5, 13, 1 },
            new[] { 8, 20, 1 },
            new[] { 9, 23, 1 },
            new[] { 13, 24, 1 },
            new[] { 18, 25, 1 },
            new[] { 16, 22, 1 },
            new[] { 6, 2, 1 },
            new[] { 12, 21, 1 },
        };

        /// <summary>
        /// { unit id (UnitId), count }: Warrior1 and Archer1.
        /// </summary>
        public static readonly int[][] Units =
        {
            new[] { 1, 20 },
            new[] { 3, 10 },
        };

        /// <summary>
        /// { item id, count }: the dictionary's hero experience (2), city move (9), newcomer's move (42), second researcher (51)
        /// and second builder (50) items, two 1-minute speed-ups (100), a march speed-up (130)
        /// a hero skills reset (4), a day of VIP status (120) and 1000 VIP points (121).
        /// </summary>
        public static readonly int[][] Items =
        {
            new[] { 2, 3 },
            new[] { 9, 1 },
            new[] { 42, 1 },
            new[] { 51, 1 },
            new[] { 50, 1 },
            new[] { 100, 2 },
            new[] { 130, 1 },
            new[] { 4, 1 },
            new[] { 120, 1 },
            new[] { 121, 1 },
        };
    }
}
