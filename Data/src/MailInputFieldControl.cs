using Data;
using EZData;
using UnityEngine;

/// <summary>
/// while message or mail editing in chat or letter panel
/// </summary>
public class MailInputFieldControl : InputFieldControl
{
    public MailInputFieldControl() : base("ChatPanel/InputChat")
    {
    }

    public override Point PreferableSize
    {
        get
        {
            const int offset = 107;
			// Chat layout: a fixed 107 plus growth of the background beyond its base 62, plus
			// keyboard height in layout units.
			int height = offset + (_background.height - 62) + (int)(KeyboardWrapper.Instance.KeyboardHeight / PanelManager.Instance.Scale);

            return new Point(0, height, 0);
        }
    }
}
