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
        System 
    }
}
