namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Values come from position: Forward 1, Waiting 2, Mining 3, Backward 4, AssaultWait 5.
    /// </summary>
    public enum MarchDirection
    {
        Undefined,
        Forward,    // Туда
        Waiting,    // Ждем обработки
        Mining,     // Сбор ресурсов
        Backward,   // Обратно
        AssaultWait, // Ждет окончания штурма
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        Agreement = 6,
        Assault = 7,
        AttackBack = 8,
        AttackBuilding = 9,
        AttackIndependentMercenary = Mining,
        Back = 11,
        END = 12,
        Event = 13,
        Fight = 14,
        FinalResourcesEscort = 15,
        FinalWorldAttack = 16,
        Inbound = 17,
        MARCH_DIRECTION_BATTLE = 18,
        MiningBack = 19,
        OnPlace = 20,
        Reinforce = 21,
        Remote = 22,
        Returned = 23,
        Save = 24,
        Seek = 25,
        Stay = 26,
        ToLocationReturn = 27,
        TradeRoute = 28,
        WorldAttack = 29,
        MARCH_DIRECTION_BACK = Backward,
        MARCH_DIRECTION_STAY = Mining,
        MARCH_DIRECTION_THERE = Forward,
        None = Undefined,
        Out = Forward,
        Outbound = Forward,
        ROLLBACK = Backward,
        Return = Backward,
        START = Forward,
        START_ASSISTING = Mining,
        Start = Forward,
        To = Forward,
        ToBase = Backward,
        ToLocation = Forward,
        Toward = Forward,
    }
}
