/// <summary>
/// State of a command that waits for the server's reply (BasePlugin.Waiting), as the waiting
/// listeners see it.
/// </summary>
public enum CommandWaitingType
{
    None,
    Unknown,
    Default,
    Request,
    Begin,
    Start,
    Waiting,
    Stop,
    End,
    Error
}
