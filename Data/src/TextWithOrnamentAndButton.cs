/// <summary>
/// Text line with a button whose two labels are set at construction. Click raises Clicked and does
/// nothing when no handler is attached, so owners react by subscribing.
/// </summary>
public class TextWithOrnamentAndButton : DynamicControl
{
	#region Events

	public event EmptyHandler Clicked;

	#endregion

	public TextWithOrnamentAndButton(string text, string buttonText) : base("Common/TextWithOrnamentAndButton")
	{
		// Both labels are set through the bindings already in the constructor, before any controls
		// are created.
		Text = text;
		ButtonText = buttonText;
	}

	#region Bindings

	private readonly EZData.Property<string> _privateTextProperty = new EZData.Property<string>();
	public EZData.Property<string> TextProperty { get { return _privateTextProperty; } } 
	public string Text
	{
	  get { return TextProperty.GetValue(); }
	  set { TextProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
	public EZData.Property<string> ButtonTextProperty { get { return _privateButtonTextProperty; } } 
	public string ButtonText
	{
	  get { return ButtonTextProperty.GetValue(); }
	  set { ButtonTextProperty.SetValue(value); }		    
	}

	#endregion

	public void Click()
	{
		if (Clicked != null)
			Clicked();
	}
}
