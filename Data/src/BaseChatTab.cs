/*
 * Shows one chat room's messages in a list box with a text input below it. AddChatControls
 * subscribes to incoming chat messages and builds both child controls. RemoveChatControls, which
 * Clean calls, undoes this and also drops any pending bookmark subscription. Each message goes
 * through AddMessage, which filters it and trims the list before a subclass's CreateMessage builds
 * the row.
 */
using System;
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
using UnityEngine;

public abstract class BaseChatTab : DynamicControl
{
    protected abstract BaseMessage CreateMessage(ChatData message);
	
	public Transform ScrollContent;
	private readonly ChatRoomType _roomType;
	private ChatListBox _messagesContainer;
	protected ChatInputFieldControl _chatFieldControll;

	/// <summary>
	/// Upper bound on rows kept in the list; once reached, the oldest rows are cleaned before a new
	/// one is added.
	/// </summary>
	private const int _maxMessages = 50;
	
	protected BaseChatTab(ChatRoomType roomType) : base("ChatPanel/ChatControl")
	{
		_roomType = roomType;
	}
	
	public override Point PreferableSize
	{
		get { return new Point(768, 0); }
	}
	
	public override void Clean()
	{
		RemoveChatControls();
		base.Clean ();
	}
	
	protected virtual void AddChatControls()
	{
        Core.Game.ChatManager.MessagesAdded += ChatManagerMessagesAddHandler;
	
		AddMessgeContainer();
		AddInputControl();
	
		// The layout is refreshed after both children exist.
		Update();
	}
	
	protected virtual void RemoveChatControls()
	{
        Core.Game.ChatManager.MessagesAdded -= ChatManagerMessagesAddHandler;
        Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
		
		RemoveMessageContainer();
		RemoveInputControl();
	
		Update();
	}
	
	protected void AddMessgeContainer()
	{
		_messagesContainer = new ChatListBox();
		// Together with the handler below, rows that scroll out of view are deactivated through
		// BaseMessage.SetActive.
		_messagesContainer.DisableInvisibleItems = true;
		_messagesContainer.ItemVisibleChanged += ItemVisibleChangedHandler;
		
		AddChild(_messagesContainer);
		// BaseMessage.UpdateEvents looks up the same "view/content" path on its parent.
		ScrollContent = _messagesContainer.Instance.gameObject.transform.Find("view/content");
	}
	
	protected void AddInputControl()
	{
		_chatFieldControll = new ChatInputFieldControl(_roomType);
		_chatFieldControll.AddMarkClicked += MarkClickHandler;
		AddChild(_chatFieldControll);
	}

	protected void RemoveMessageContainer()
	{
		if(_messagesContainer == null)
			return;
		
		_messagesContainer.Clean();
		_messagesContainer = null;
		ScrollContent = null;
	}
	
	protected void RemoveInputControl()
	{
		if(_chatFieldControll == null)
			return;
	
		RemoveChild(_chatFieldControll);
		_chatFieldControll.AddMarkClicked -= MarkClickHandler;
		_chatFieldControll.Clean();
		_chatFieldControll = null;
	}
	
    protected bool IsBlockeUser(ChatData message)
    {
        return !Core.Game.User.BlacklistUsers.ContainsKey(message.UserId);
    }

    /// <summary>
    /// Replays the messages the chat manager already holds for this room. Each goes through the
    /// same filtering and trimming as live messages.
    /// </summary>
    protected void CreateMessages()
    {
        List<ChatData> list = Core.Game.ChatManager.GetMessages(_roomType);

        for (int i = 0; i < list.Count; i++)
            AddMessage(list[i]);
	}
	
    private void AddMessage(ChatData message)
    {
	    // Alliance tabs show nothing while the user's alliance id is 0.
	    if(_roomType == ChatRoomType.Alliance && Core.Game.User.Alliance.Id == 0)
	        return;
        
		if(message.RoomType != _roomType)
            return;

        if(Core.Game.User.BlacklistUsers.ContainsKey(message.UserId))
            return;

        // This loop only ends if Clean on the first child removes it from the container. With 50
        // rows, one is dropped before the 51st is added.
        while (_messagesContainer.ChildCount >= _maxMessages)
        {
            _messagesContainer.GetChild(0).Clean();
        }

        _messagesContainer.AddChild(CreateMessage(message));
	}
	
	private void MarkClickHandler()
	{
		PanelManager.OpenBookmarksPanel(true, true);
        // Removing before adding keeps repeated clicks from attaching the handler more than once.
        Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
        Core.Game.MailManager.BookmarkSelected += BookmarkSelectedHandler;
    }

    private void ChatManagerMessagesAddHandler(ChatData message)
    {
        AddMessage(message);
        // Refreshes the list's layout after each live message.
        _messagesContainer.Update();
    }

    private void BookmarkSelectedHandler(Point bookmarkPosition)
    {
        // For a bookmark at (10, 20, 3) this appends "[mp=10:20:3]x: 10, y: 20[/mp] " to the input
        // text.
        _chatFieldControll.CurrentText += String.Format("[mp={0}:{1}:{2}]x: {0}, y: {1}[/mp] ", bookmarkPosition.X, bookmarkPosition.Y, bookmarkPosition.Z);
        // The handler detaches after one selection, so a later bookmark pick doesn't insert again
        // until the mark is clicked again.
        Core.Game.MailManager.BookmarkSelected -= BookmarkSelectedHandler;
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        // Only BaseMessage rows are toggled; other list children are ignored.
        var message = control as BaseMessage;

        if(message == null)
            return;
            
        message.SetActive(isVisible);
    }
}
