/*
 * One-argument cheat command: the second space-separated word of the input is converted to T1, or
 * default(T1) when there is none. The parameter's type name feeds ToString.
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1> : CheatsCommandBase
{
    System.Action<T1> Action;

    public CheatsCommand(string command, System.Action<T1> action, string description = "")
      : base(command, description)
    {
        Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>() {
      typeof(T1).Name
    };
    }

    public override void Exec(string input)
    {
        string[] splitted = input.Split(' ');
        if (Action != null)
        {
            this.Action(CheatsCommandBase.GetParam<T1>(splitted, 1));
        }
    }
}
