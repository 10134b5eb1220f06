/// <summary>
/// Prefab-backed text block whose single bound Text property is set once from the constructor
/// argument; the garrison tab uses it for its description line.
/// </summary>
public class CommandCenterTabDescriptionControl : DynamicControl
{
	private readonly EZData.Property<string> _privateTextProperty =
		new EZData.Property<string>();

	public CommandCenterTabDescriptionControl(string text)
		: base("BuildingsPanel/CommandCenter/TabDescription")
	{
		Text = text;
	}

	public EZData.Property<string> TextProperty
	{
		get
		{
			return _privateTextProperty;
		}
	}

	public string Text
	{
		get
		{
			return TextProperty.GetValue();
		}
		set
		{
			TextProperty.SetValue(value);
		}
	}
}
