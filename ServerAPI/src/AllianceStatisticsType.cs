namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Names repeat StatisticType but the numbers differ. KillUnits is 41 here and 1 there, so a
    /// cast between the two changes meaning; map them by name.
    /// </summary>
    public enum AllianceStatisticsType
    {
        Undefined,
        HelpRequested,
        HelpConfirmed,
        HelpResources,
        HelpStone,
        HelpWood,
        HelpFood,
        HelpMetal,
        HelpSilver,
        ReinforceLostUnits,
        ReinforceKillUnits,
        ReinforceSend,
        ReinforceBattle,
        ReinforceBattleWin,
        ReinforceBattleLost,
        OpenPresents,
        MaxPower,
        MarchDistance,
        Battles,
        Wins,
        Losts,
        Attack,
        WinAttack,
        LostAttack,
        Defences,
        WinDefence,
        LostDefence,
        AttackTown,
        WinAttackTown,
        LostAttackTown,
        DefenceTown,
        WinDefenceTown,
        LostDefenceTown,
        AttackLocation,
        WinAttackLocation,
        LostAttackLoaction,
        DefenceLocation,
        WinDefenceLocation,
        LostDefenceLocation,
        WinDefenceSpy,
        LostDefenceSpy,
        KillUnits,
        LostUnits,
        TrainUnits,
        RecoverUnits,
        TrainSpy,
        RecoverSpy,
        KillSpy,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        AverageLevelKnights = 48,
        KnightExperience = 49,
        KnightsCount = 50,
    }
}
