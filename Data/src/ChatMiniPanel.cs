/*
 * Unity behaviour that shows the two newest chat messages of the selected room in two labels.
 * Awake starts a coroutine on PanelManager that waits for Core.Game and then hooks GameStarted. On
 * game start the selected room is restored from PlayerPrefs and manager events are subscribed.
 * Added messages schedule a refresh 0.3 s later under a named wait, and every refresh first
 * cancels that wait. A refresh drops blacklisted senders, keeps the last two messages, orders them
 * newest first and formats them with color tags, removing mp tags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class ChatMiniPanel : MonoBehaviour
{
    #region Fields

    public UILabelEx Message1Label;
    public UILabelEx Message2Label;

    private readonly List<Data.ChatData> _lastMessages = new List<Data.ChatData>();

    #endregion

    public ChatMiniPanel()
    {
    }

    #region Public methods

    void Awake()
    {
        // Runs on PanelManager's coroutine host, so the polling does not depend on this
        // component's own coroutines.
        PanelManager.Instance.StartCoroutine(Init());
    }

    #endregion

    #region Private methods

    private IEnumerator Init()
    {
        while (Core.Game == null)
        {
            // Polls once per frame until the game object exists.
            yield return null;
        }
        Core.LogVerbose("ChatMiniPanel.Init: game created");

        Core.Game.GameStarted += GameStartedHandler;
    }

    private void GameStartedHandler()
    {
        Core.LogVerbose("ChatMiniPanel.GameStartedHandler");
        
        // Reads the shared "activeChat" key, which defaults to 1 when unset, and casts it straight
        // to the room type.
        int index = PlayerPrefs.GetInt("activeChat", 1);
        Core.Game.ChatManager.SelectedChat = (ChatRoomType)index;

        Core.Game.ChatManager.MessagesAdded += ChatManager_MessagesAdded;
        Core.Game.ChatManager.ChatSelected += ChatManagerOnChatSelected;
        Core.Game.ChatManager.UpdateAllianceMessages += ChatManagerOnUpdateAllianceMessages;

        UpdateChatMessages();
    }

    private void ChatManagerOnChatSelected(ChatRoomType chatType)
    {
        UpdateChatMessages();
    }

    private void ChatManagerOnUpdateAllianceMessages()
    {
        UpdateChatMessages();
    }

    void ChatManager_MessagesAdded(Data.ChatData v)
    {
        Core.LogVerbose("ChatMiniPanel.ChatManager_MessagesAdded");

        Helper.Wait(0.3f, UpdateChatMessages, "ChatMiniPanel.UpdateChatMessages");
    }

    public void UpdateChatMessages()
    {
        // Cancels a pending delayed refresh, so one call both covers and replaces a scheduled one.
        Helper.StopWait("ChatMiniPanel.UpdateChatMessages");
        Core.LogVerbose("ChatMiniPanel.UpdateChatMessages: user={0}, chat room={1}", Core.Game.User, Core.Game.ChatManager.SelectedChat);

        if (Core.Game.User == null)
        {
            return;
        }

        // The returned list itself is filtered in place. After a removal, i-- rechecks the element
        // that shifted down. For example, in [A, B, C] with B blocked, B is removed at i=1, C
        // moves to index 1, and the next pass checks it.
        List<Data.ChatData> messages = Core.Game.ChatManager.GetMessages(Core.Game.ChatManager.SelectedChat);
        for (int i = 0; i < messages.Count; i++)
        {
            if (!Core.Game.User.BlacklistUsers.ContainsKey(messages[i].UserId))
            {
                continue;

            }
            messages.Remove(messages[i]);
            i--;
        }

        Core.LogVerbose("ChatMiniPanel.UpdateChatMessages: messages count={0}", messages.Count);

        _lastMessages.Clear();

        // Takes the last two entries in list order. The sort that follows orders them by Time
        // descending, so index 0 is the newest. For example, times 10:01 and 10:05 give [10:05,
        // 10:01].
        if (messages.Count > 1)
        {
            _lastMessages.Add(messages[messages.Count - 2]);
        }

        if (messages.Count > 0)
        {
            _lastMessages.Add(messages[messages.Count - 1]);
        }

        _lastMessages.Sort((m1, m2) =>- DateTime.Compare(m1.Time, m2.Time));

        Core.LogVerbose("ChatMiniPanel.UpdateChatMessages: last messages count={0}, label1={1}, label2={2}", _lastMessages.Count, Message1Label, Message2Label);

        if (Message1Label != null)
        {
            // Shows the older of the two, formatted as time HH:mm, then "First Last", then the
            // message, each inside color tags. It is empty when fewer than two messages remain.
            Message1Label.text = ClearTags(_lastMessages.Count > 1 ? string.Format("[92907B]{0:HH:mm}[-] [B4CE6C]{1}[-][92907B]: {2}[-]", _lastMessages[1].Time, _lastMessages[1].FirstName + " " + _lastMessages[1].LastName, _lastMessages[1].Message) : string.Empty);
        }

        if (Message2Label != null)
        {
            // Shows the newest message, or empty when none remain.
            Message2Label.text = ClearTags(_lastMessages.Count > 0 ? string.Format("[92907B]{0:HH:mm}[-] [B4CE6C]{1}[-][92907B]: {2}[-]", _lastMessages[0].Time, _lastMessages[0].FirstName + " " + _lastMessages[0].LastName, _lastMessages[0].Message) : string.Empty);
        }
    }

    /// <summary>
    /// Removes "[mp=...]" and "[/mp]" tags. start is the '[' one place before the match, and the
    /// closing tag is cut as four characters after it. For example, "a[mp=1]b[/mp]" becomes
    /// "ab[/mp]" at i=2, and then "ab" at i=3.
    /// </summary>
    private string ClearTags(string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            int start = -1;
            if (text[i] == 'm' && text[i + 1] == 'p' && text[i + 2] == '=')
            {
                start = i - 1;
                int end = text.IndexOf(']',i+3);
                if (end != -1)
                {
                    // An opening tag with no later ']' is left in the text.
                    text = text.Substring(0, start) + text.Substring(end + 1, text.Length - (end + 1));
                }
            }
            if (i < text.Length && text[i] == '/' && text[i + 1] == 'm' && text[i + 2] == 'p')
            {
                start = i - 1;
                text = text.Substring(0, start) + text.Substring(i + 4, text.Length - (i + 4));
            }
        }

        return text;
    }

    public void OpenChatClicked()
    {
        PanelManager.Instance.OpenPanel(typeof(ChatPanel));
    }

    #endregion
}
