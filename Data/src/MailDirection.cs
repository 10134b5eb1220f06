/// <summary>
/// Whether a private message was sent by the user or received.
/// </summary>
public enum MailDirection
{
    Undefined = 0,
    Out = 1,
    In = 2,
}
