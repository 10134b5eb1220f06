/// <summary>
/// Form for editing the alliance description. CreateControls fills the bound text properties with
/// localized labels and the current alliance description, and the view edits MessageInput. The two
/// click methods then either send the new text to the server or leave without sending. Both end
/// with PanelManager.Back, so the panel is left the same way whether or not a change was sent.
/// </summary>
public class AllianceChangeDescriptionDialogContent : AllianceChangeInfoControl
{
    private readonly EZData.Property<string> _shortMessageProperty = new EZData.Property<string>();
    public EZData.Property<string> ShortMessageProperty { get { return _shortMessageProperty; } }
    public string ShortMessage { get { return ShortMessageProperty.GetValue(); } set { ShortMessageProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _messageInputProperty = new EZData.Property<string>();
    public EZData.Property<string> MessageInputProperty { get { return _messageInputProperty; } }
    public string MessageInput { get { return MessageInputProperty.GetValue(); } set { MessageInputProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _sendButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> SendButtonTextProperty { get { return _sendButtonTextProperty; } }
    public string SendButtonText { get { return SendButtonTextProperty.GetValue(); } set { SendButtonTextProperty.SetValue(value); } }
    
    private readonly EZData.Property<string> _closeButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CloseButtonTextProperty { get { return _closeButtonTextProperty; } }
    public string CloseButtonText { get { return CloseButtonTextProperty.GetValue(); } set { CloseButtonTextProperty.SetValue(value); } }
    
    public AllianceChangeDescriptionDialogContent()
        : base("AlliancePanel/AllianceChangeDescriptionDialogContent")
    {
        
    }
    
    public void SendButtonClick()
    {
        // Text over 500 characters is dropped without a message: nothing is sent and the panel
        // stays open.
        if (MessageInput.Length > 500)
            return;
        Core.Server.Alliance.ChangeDescription(MessageInput);
        PanelManager.Back();
    }
    
    public void CloseButtonClick()
    {
        PanelManager.Back();
    }
    
    protected override void CreateControls()
    {
        base.CreateControls();
        IsFlexibleHeight = IsFlexibleWidth = true;

        ShortMessage = Language.Alliance_PlayerIn_ChangeDescription_Screen.DescriptionOfClanUpTo50Symbols; 
        // The input starts from the stored description, so pressing Apply without editing resends
        // the same text.
        MessageInput = Core.Game.User.Alliance.Description;
        SendButtonText = Language.Common.Apply;
        CloseButtonText = Language.Common.Cancel;
    }
}
