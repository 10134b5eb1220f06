/// <summary>
/// Modal warning question block with a fixed preferred size of 530 by 165 and two bound captions,
/// one for the warning and one for the message. The class never assigns these captions itself, so
/// they show only what callers set through WarningCaption and MessageCaption.
/// </summary>
public class WarningQuestionControl : DialogControl
{
	public WarningQuestionControl() : base("EnemyPlayerPanel/Modal/WarningQuestionBlock")
	{
	}
	#region Bindings

	private readonly EZData.Property<string> _privateWarningCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> WarningCaptionProperty { get { return _privateWarningCaptionProperty; } } 
	public string WarningCaption
	{
	  get { return WarningCaptionProperty.GetValue(); }
	  set { WarningCaptionProperty.SetValue(value); }		    
	}

	private readonly EZData.Property<string> _privateMessageCaptionProperty = new EZData.Property<string>();
	public EZData.Property<string> MessageCaptionProperty { get { return _privateMessageCaptionProperty; } } 
	public string MessageCaption
	{
	  get { return MessageCaptionProperty.GetValue(); }
	  set { MessageCaptionProperty.SetValue(value); }		    
	}
	#endregion
	public override Point PreferableSize
	{
		get { return new Point(530, 165); }
	}
}
