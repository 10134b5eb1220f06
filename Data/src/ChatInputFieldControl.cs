/*
 * Chat input tied to one room type and room id (the id defaults to 0). It sends the trimmed text
 * through the chat server, clears the field and plays a click sound.
 */
using Braredex.Vikings.Server.API;

public class ChatInputFieldControl : MailInputFieldControl
{
    private readonly int _roomId;
    private readonly ChatRoomType _roomType = ChatRoomType.World;

    public ChatInputFieldControl(ChatRoomType type, int id = 0)
        : base()
    {
        _roomType = type;
        _roomId = id;
    }

    public override void SendClicked()
    {
        // Alliance rooms send nothing while the user has no alliance, and the typed text is kept.
        if(_roomType == ChatRoomType.Alliance && Core.Game.User.Alliance == null)
        {
            return;
        }

        // For example, "  hi " is sent as "hi". Text of only spaces trims to empty and is not
        // sent, and the field is left as it was.
        string message = string.IsNullOrEmpty(CurrentText) ? string.Empty : CurrentText.Trim();

        if(string.IsNullOrEmpty(message))
        {
            return;
        }
        
        Core.Server.Chat.SendMessage(message, _roomType, _roomId);
        CurrentText = string.Empty;

        SoundManager.Instance.PlaySoundByName("click_base");
    }
}
