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
        AssaultMarchFail
    }
}
