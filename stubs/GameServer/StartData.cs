// Plain stand-in for the game's server: the ids and numbers a fresh user starts with, and the flat costs
// and times of the timed jobs. Building, unit and item ids must match the client's game dictionary.
namespace GameServer
{
    internal static class StartData
    {
        /// <summary>
        /// Building id of the castle (the city's main building).
        /// </summary>
        public const int CastleId = 1;

        /// <summary>
        /// { resource id (ResourceType), value, gain per hour, capacity }.
        /// </summary>
        public static readonly int[][] Resources =
        {
            new[] { 1, 5000, 1000, 20000 },
            new[] { 2, 5000, 800, 20000 },
            new[] { 3, 2000, 500, 20000 },
            new[] { 4, 5000, 1200, 20000 },
            new[] { 5, 1000, 300, 20000 },
        };

        /// <summary>
        /// { building id, placement id, level }; the keys (bkk) are 1, 2, 3… in this order. As in the
        /// client's dictionary (002_Data/Resources/bundles/dictionary), a building's id is its BuildingType:
        /// castle 1 on placement 1, wood 2, stone 3, metal 4 and food 5 on resource placements 10-13,
        /// barracks 8 on inner placement 20.
        /// </summary>
        public static readonly int[][] Buildings =
        {
            new[] { CastleId, 1, 1 },
            new[] { 2, 10, 1 },
            new[] { 3, 11, 1 },
            new[] { 4, 12, 1 },
            new[] { 5, 13, 1 },
            new[] { 8, 20, 1 },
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
        /// { item id, count }: the dictionary's hero experience (2) and city move (9) items.
        /// </summary>
        public static readonly int[][] Items =
        {
            new[] { 2, 3 },
            new[] { 9, 1 },
        };

        /// <summary>
        /// Price of one level (wood and stone each) and seconds per level of a building.
        /// </summary>
        public const int BuildingCostPerLevel = 100;
        public const int BuildingSecondsPerLevel = 10;

        /// <summary>
        /// Price of one unit (food and wood each) and seconds per unit in training.
        /// </summary>
        public const int UnitCost = 10;
        public const double UnitSeconds = 1;

        /// <summary>
        /// Price of one level (food and metal each) and seconds per level of a research.
        /// </summary>
        public const int ResearchCostPerLevel = 100;
        public const int ResearchSecondsPerLevel = 15;

        /// <summary>
        /// Money taken for finishing or buying anything at once, and for an item bought.
        /// </summary>
        public const int MoneyPrice = 10;
    }
}
