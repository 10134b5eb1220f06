namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// System is 1, Private 2, Battle 3. A cast to or from MailGroup swaps Battle and System.
    /// </summary>
    public enum MailType
    {
        Undefined,
        System,             // Системные
        Private,            // Частные 
        Battle,             // Бой 
        Reinforce,          // Подкрепление 
        Support,            // Поддержка 
        SpyFail,
        ReinforceFail,
        AttackFail,
        Loot,
        AssaultMarchFail,
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        AllianceOutgoing = 11,
        AllianceOutgoingFist = 12,
        BattleSpy = 14,
        CityPlundered = 15,
        CityRaid = 16,
        OurTroopReturn = 17,
        TheirReinforcementAttackFail = 18,
        AssaultFail = AssaultMarchFail,
        AssaultFailure = AssaultMarchFail,
        Attack = Battle,
        AttackFailed = AttackFail,
        AttackFailure = AttackFail,
        BattleMail = Battle,
        BattleResource = Loot,
        CombatReport = Battle,
        InterceptedLootMail = Loot,
        ReinforceMail = Reinforce,
        ReinforceOutFail = ReinforceFail,
        ReinforceReport = Reinforce,
        Reinforcement = Reinforce,
        ReinforcementFailure = ReinforceFail,
        ResourceGain = Support,
        ResourceIncome = Support,
        Resources = Support,
        ResourcesArrival = Support,
        ResourcesComeMail = Support,
        ScoutFailed = SpyFail,
        SelfCombatSponsorship = Loot,
        SpyFailure = SpyFail,
    }
}
