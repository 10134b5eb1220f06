/*
 * Cheat command with no parameters: Exec ignores its input and runs the stored action, if one was
 * given.
 */
using System;
public class CheatsCommand : CheatsCommandBase
{
    System.Action Action;

    public CheatsCommand(string command, System.Action action, string description = "")
      : base(command, description)
    {
        Action = action;
    }

    public override void Exec(string input = null)
    {
        if (Action != null)
        {
            this.Action();
        }
    }
}
