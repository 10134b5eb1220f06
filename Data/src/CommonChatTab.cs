/*
 * Language chat room tab that needs no alliance membership: CreateControls adds a 40-unit spacer
 * and the base chat controls and builds messages straight away. Every message is created with the
 * same fixed role value, without any member lookup.
 */
using Braredex.Vikings.Server.API;

public class CommonChatTab : BaseChatTab
{
  private SpacingControl _spacingControl;

  public CommonChatTab()
    : base(ChatRoomType.Language)
  {
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    AddChatControls();
    CreateMessages();
  }

  protected override void AddChatControls()
  {
    _spacingControl = new VBorderSpacingControl(40);
    AddChild(_spacingControl);

    base.AddChatControls();
  }

  protected override void RemoveChatControls()
  {
    if (_spacingControl != null)
    {
      RemoveChild(_spacingControl);
      _spacingControl.Clean();
    }
    _spacingControl = null;

    base.RemoveChatControls();
  }

  protected override BaseMessage CreateMessage(Data.ChatData message)
  {
    return new BaseMessage(message, _chatFieldControll, AllianceMemberRoleType.JunyRoyalAdviser);
  }
}
