namespace Braredex.Vikings.Server.API
{
    /// <summary>
    /// Battle is 1 here but 3 in MailType, and System is 3 here but 1 there.
    /// </summary>
    public enum MailGroup
    {
        Undefined,
        Battle,     
        Private,    
        System, 
        // Names the client uses, added after the existing values: an alias shares the value of
        // the member it names, a new name takes a value after the highest existing one.
        IceGameCheaters = 4,
        Combat = Battle,
        DialogUser = Private,
        Report = Battle,
        UserPrivate = Private,
        report = Battle,
    }
}
