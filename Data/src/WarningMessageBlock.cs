/// <summary>
/// Warning message block that shows one bound text, set once from the constructor argument, using
/// the shared warning-text prefab.
/// </summary>
public class WarningMessageBlock : DynamicControl
{
	public WarningMessageBlock(string text) : base("Common/WarningTextMessageBlock")
	{
		Text = text;
	}

	#region Bindings

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } } 
	public string Text
	{
	  get { return TextProperty.GetValue(); }
	  set { TextProperty.SetValue(value); }		    
	}

	#endregion
}
