/*
 * Dialog control using the warning block prefab and exposing a bindable caption string; nothing
 * here sets the caption.
 */
using EZData;

public class WarningControl : DialogControl
{
	// region Property
	private readonly Property<string> _privateWarningCaptionProperty = new Property<string>();
	public Property<string> WarningCaptionProperty
	{
		get { return _privateWarningCaptionProperty; }
	}
	
	public string WarningCaption
	{
		get { return WarningCaptionProperty.GetValue(); }
		set { WarningCaptionProperty.SetValue(value); }
	}

	public WarningControl() : base("AlertDialog/WarningBlock") {}
}
