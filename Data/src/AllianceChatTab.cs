/*
 * Alliance chat tab that shows a warning control while the user has no alliance and swaps in a
 * header plus the base chat controls once alliance data is known. CreateControls either adds the
 * warning or requests the alliance info and waits for the AllianceInfo event, which unsubscribes
 * itself after one reply. The AllianceAdded and AllianceRemoved events switch between the two
 * states at any later time. Clean detaches all three handlers.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceChatTab : BaseChatTab
{
  private DynamicControl _warningMessage;
  private VBorderSpacingControl _spacingoControl;
  private ChatAllianceHeader _chatAllianceHeader;
  private Data.AllianceData _allianceData;

  public AllianceChatTab()
    : base(ChatRoomType.Alliance)
  {
  }

  public override void Clean()
  {
    base.Clean();

    Core.Server.Alliance.AllianceAdded -= AllianceOnAllianceAdded;
    Core.Server.Alliance.AllianceRemoved -= AllianceOnAllianceRemoved;
    Core.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
  }

  protected override void CreateControls()
  {
    base.CreateControls();

    if (Core.Game.User.Alliance == null)
    {
      AddWarningControl();
    }
    else
    {
      Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
      Core.Server.Alliance.AllianceInfo += AllianceInfoGetted;
    }

    Core.Server.Alliance.AllianceAdded += AllianceOnAllianceAdded;
    Core.Server.Alliance.AllianceRemoved += AllianceOnAllianceRemoved;
  }

  /// <summary>
  /// One-shot handler: unsubscribing first means later AllianceInfo broadcasts do not add the chat
  /// controls a second time.
  /// </summary>
  private void AllianceInfoGetted(Data.AllianceData allianceData)
  {
    Core.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
    _allianceData = allianceData;
    AddChatControls();
  }

  private void AllianceOnAllianceRemoved()
  {
    _allianceData = null;
    RemoveChatControls();
    AddWarningControl();
  }

  private void AllianceOnAllianceAdded(Data.AllianceData allianceData)
  {
    _allianceData = allianceData;
    RemoveWarningControl();
    AddChatControls();
  }

  /// <summary>
  /// The spacer and header are added before base.AddChatControls, so they come first in child
  /// order. _allianceData must already be set, because the header is built from it.
  /// </summary>
  protected override void AddChatControls()
  {
    _spacingoControl = new VBorderSpacingControl(10);
    _chatAllianceHeader = new ChatAllianceHeader(_allianceData);
    AddChild(_spacingoControl);
    AddChild(_chatAllianceHeader);

    base.AddChatControls();
    CreateMessages();
  }

  protected override void RemoveChatControls()
  {
    if (_spacingoControl != null)
    {
      RemoveChild(_spacingoControl);
      _spacingoControl.Clean();
    }

    if (_chatAllianceHeader != null)
    {
      RemoveChild(_chatAllianceHeader);
      _chatAllianceHeader.Clean();
    }

    _spacingoControl = null;
    _chatAllianceHeader = null;

    base.RemoveChatControls();
  }

  protected override BaseMessage CreateMessage(Data.ChatData message)
  {
    // Role kept when the sender's UserId matches no entry in the user's alliance member list. The
    // loop stops at the first matching member.
    AllianceMemberRoleType role = AllianceMemberRoleType.JunyRoyalAdviser;

    var allyanceMembers = Core.Game.User.AllianceMembers.List;
    for (int i = 0; i < allyanceMembers.Count; i++)
    {
      Data.AllianceMemberData memberData = allyanceMembers[i];
      if (memberData.User.Id != message.UserId)
      {
        continue;
      }

      role = memberData.Role;
      break;
    }

    return new BaseMessage(message, _chatFieldControll, role);
  }

  private void AddWarningControl()
  {
    _warningMessage = AddChild(new DynamicControl("ChatPanel/ChatAllyanceWarning"));
  }

  private void RemoveWarningControl()
  {
    if (_warningMessage == null)
      return;
    _warningMessage.Clean();
    _warningMessage = null;
  }
}
