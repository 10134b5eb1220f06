/*
 * Two-argument cheat command: words 1 and 2 of the space-split input are converted to T1 and T2,
 * and absent words give default values. For example, with T1 int, "cmd 5" passes 5 and
 * default(T2).
 */
using System;
using System.Collections.Generic;

public class CheatsCommand<T1, T2> : CheatsCommandBase
{
    System.Action<T1, T2> Action;

    public CheatsCommand(string command, System.Action<T1, T2> action, string description = "")
      : base(command, description)
    {
        Action = action;
    }

    public override List<string> GetParameters()
    {
        return new List<string>() {
      typeof(T1).Name,
      typeof(T2).Name
    };
    }

    public override void Exec(string input)
    {
        string[] splitted = input.Split(' ');
        if (Action != null)
        {
            this.Action(CheatsCommandBase.GetParam<T1>(splitted, 1),
              CheatsCommandBase.GetParam<T2>(splitted, 2));
        }
    }
}
