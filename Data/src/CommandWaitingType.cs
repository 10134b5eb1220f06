/// <summary>
/// State of a command that waits for the server's reply (BasePlugin.Waiting), as the waiting
/// listeners see it.
/// </summary>
public enum CommandWaitingType
{
    Start,
    Stop,
    Error,
    // The listeners' names of the state that BasePlugin sends as Start (the command sent, its answer
    // awaited) and of the answered state that it sends as Stop.
    None = Start,
    Unknown = Start,
    Default = Start,
    Request = Start,
    Begin = Start,
    Waiting = Start,
    End = Stop,
}
