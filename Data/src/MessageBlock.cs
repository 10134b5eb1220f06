/*
 * Message block whose Text is a bindable property; a null or empty prefab name falls back to
 * Common/TextMessageBlock.
 */
using EZData;

public class MessageBlock : BaseBlock
{
    public MessageBlock(string text, string prefabName = null)
        : base(!string.IsNullOrEmpty(prefabName) ? prefabName : "Common/TextMessageBlock")
    {
        // Field initializers run before the constructor body, so the property already exists when
        // Text is set here.
        Text = text;
    }

    private readonly Property<string> _privateTextProperty = new Property<string>();

    public Property<string> TextProperty
    {
        get { return _privateTextProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }

        set { TextProperty.SetValue(value); }
    }

}
