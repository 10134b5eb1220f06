/// <summary>
/// Message block that a list shows in place of its items when it has none ("no letters", "no
/// contacts").
/// </summary>
public class NoBlock : MessageBlock
{
    public NoBlock(string text) : base(text)
    {
    }
}
