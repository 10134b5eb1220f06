/*
 * TextBlock variant built from the framed-background prefab, with a default padding of 20.
 */
using UnityEngine;

public class FramedTextBlockWithBackground : TextBlock
{
    public FramedTextBlockWithBackground(string text, int padding = 20) : base(text, padding, "Common/FramedTextBlockWithBackground") { }
}
