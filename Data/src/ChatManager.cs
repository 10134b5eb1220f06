/*
 * Keeps recent chat messages from the server in memory per room: global, alliance, and public
 * rooms keyed by id, each trimmed to the newest MAX_MESSAGES_PER_ROOM. A clean event empties the
 * global and alliance lists, a name event patches stored messages, and leaving an alliance clears
 * the alliance list and raises UpdateAllianceMessages. SelectedChat raises ChatSelected only when
 * the value actually changes.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API;

using Data;

public class ChatManager : BaseManager
{
    public event ParameterHandler<ChatData> MessagesAdded;
    public event EmptyHandler UpdateAllianceMessages;
    public event ParameterHandler<ChatRoomType> ChatSelected;

    private readonly List<ChatData> publicMessages = new List<ChatData>();
    private readonly List<ChatData> allianceMessages = new List<ChatData>();
    private readonly Dictionary<int, List<ChatData>> roomsMessages = new Dictionary<int, List<ChatData>>();

    private ChatRoomType _selectedChat = ChatRoomType.Global;
    public ChatRoomType SelectedChat
    {
        get
        {
            return _selectedChat;
        }
        set
        {
            if (_selectedChat == value)
            {
                return;
            }

            _selectedChat = value;
            if (ChatSelected != null)
            {
                ChatSelected(_selectedChat);
            }
        }
    }

    public ChatManager()
    {
        // ChatMessageReceivedHandler is overloaded, and the compiler binds each event to the
        // overload that matches its delegate type, so these two subscriptions can reach different
        // methods.
        Core.Server.Chat.ChatMessageReceivedEvent += ChatMessageReceivedHandler;
        Core.Server.Chat.ChatCleanEvent += ChatMessageReceivedHandler;
        Core.Server.Chat.ChatMessageUserNameUdateEvent += ChatOnChatMessageUserNameUdateEvent;

        // Core.Game.AllianceManager must already exist when this constructor runs.
        Core.Game.AllianceManager.AllianceChanged += AllianceChanged;
    }

    void ChatMessageReceivedHandler()
    {
        ClearMessages();
    }

    public const int MAX_MESSAGES_PER_ROOM = 50;
    /// <summary>
    /// Renames patch only the global and alliance lists; messages in public rooms keep the old
    /// name.
    /// </summary>
    void ChatOnChatMessageUserNameUdateEvent(int userId, string name)
    {
        for (int i = 0; i < publicMessages.Count; i++)
        {
            ChatData d = publicMessages[i];
            if (d.UserId != userId)
            {
                continue;
            }
            d.UpdateName(name);
        }
        for (int i = 0; i < allianceMessages.Count; i++)
        {
            ChatData d = allianceMessages[i];
            if (d.UserId != userId)
            {
                continue;
            }
            d.UpdateName(name);
        }
    }

    void AllianceChanged(UpdateTypes type)
    {
        // Only an alliance removal clears alliance messages; adds and updates leave them.
        if (type != UpdateTypes.Remove)
        {
            return;
        }

        allianceMessages.Clear();
        if (UpdateAllianceMessages != null)
        {
            UpdateAllianceMessages();
        }
    }
    /// <summary>
    /// Public room messages are kept.
    /// </summary>
    public void ClearMessages()
    {
        publicMessages.Clear();
        allianceMessages.Clear();
    }

    private void ChatMessageReceivedHandler(ChatData messageData)
    {
        switch (messageData.RoomType)
        {
            case ChatRoomType.Alliance:
                allianceMessages.Add(messageData);

                // With 51 messages, RemoveRange(0, 1) drops the first one added, leaving the
                // newest 50.
                if (allianceMessages.Count > MAX_MESSAGES_PER_ROOM)
                {
                    // remove the oldest messages
                    allianceMessages.RemoveRange(0,
                        allianceMessages.Count - MAX_MESSAGES_PER_ROOM);
                }
                break;

            case ChatRoomType.Global:
                // enqueue item
                publicMessages.Add(messageData);

                if (publicMessages.Count > MAX_MESSAGES_PER_ROOM)
                {
                    // remove the oldest messages
                    publicMessages.RemoveRange(0, publicMessages.Count - MAX_MESSAGES_PER_ROOM);
                }

                break;
            case ChatRoomType.PublicChatRoom:
                // A room's list is created on its first message.
                if (!roomsMessages.ContainsKey(messageData.RoomId))
                {
                    roomsMessages[messageData.RoomId] = new List<ChatData>();
                }
                roomsMessages[messageData.RoomId].Add(messageData);

                if (roomsMessages[messageData.RoomId].Count > MAX_MESSAGES_PER_ROOM)
                {
                    // remove the oldest messages
                    roomsMessages[messageData.RoomId].RemoveRange(0, roomsMessages[messageData.RoomId].Count - MAX_MESSAGES_PER_ROOM);
                }
                break;
        }

        if (MessagesAdded != null)
        {
            MessagesAdded(messageData);
        }
    }

    public List<ChatData> GetMessages(ChatRoomType room, int roomId = 0)
    {
        switch (room)
        {
            case ChatRoomType.Alliance:
                // Global and alliance results are copies, so callers cannot change the stored
                // lists. The default branch, which serves every other room type with roomId
                // defaulting to 0, returns the stored room list itself.
                return new List<ChatData>(allianceMessages);
            case ChatRoomType.Global:
                return new List<ChatData>(publicMessages);
            default:
                if (!roomsMessages.ContainsKey(roomId))
                {
                    return new List<ChatData>();
                }
                return roomsMessages[roomId];
        }
    }
}
