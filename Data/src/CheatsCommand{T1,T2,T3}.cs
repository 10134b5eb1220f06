/*
 * Cheat command taking three typed arguments. Exec splits the input on spaces, skips word 0 (the
 * command) and converts words 1 to 3 with GetParam, so missing words become default values.
 * GetParameters lists the type names for ToString.
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1, T2, T3> : CheatsCommandBase
{
    System.Action<T1, T2, T3> Action;

    public CheatsCommand(string command, System.Action<T1, T2, T3> action, string description = "")
      : base(command, description)
    {
        Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>() {
      typeof(T1).Name,
      typeof(T2).Name,
      typeof(T3).Name
    };
    }

    public override void Exec(string input)
    {
        string[] splitted = input.Split(' ');
        if (Action != null)
        {
            this.Action(CheatsCommandBase.GetParam<T1>(splitted, 1),
                CheatsCommandBase.GetParam<T2>(splitted, 2),
                CheatsCommandBase.GetParam<T3>(splitted, 3)
            );
        }
    }
}
