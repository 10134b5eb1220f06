/*
 * Event arguments that carry one message string, set only when constructed.
 */
using System;

public class HSErrorEventArgs : EventArgs
{
    public HSErrorEventArgs(string msg)
    {
        Message = msg;
    }

    public string Message { get; private set; }
}
