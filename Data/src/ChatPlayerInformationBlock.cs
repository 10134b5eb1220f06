/*
 * Shows the card a player gets when tapping someone in chat: name, kingdom, avatar, an alliance
 * crest when the player has one, and buttons to close, copy the name into the chat input, send a
 * message, open the profile, blacklist the player or open their alliance. The constructor takes
 * the ChatData from the panel data, and CreateControls fills the bound values and sends two server
 * requests: user statistic always, and alliance info when the alliance id is non-zero. The replies
 * arrive through shared server events that InfoGetted, AllianceGetted and EnemyAllianceInfoHandler
 * subscribe to, and Clean removes any that are still attached. Until the statistic reply has been
 * stored, the profile, message and blacklist actions do nothing.
 */
using System;
using Data;
using EZData;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Часть вкладки игрока, отвечающая за вывод информации об игроке
/// </summary>
public class ChatPlayerInformationBlock : DynamicControl
{
    /// <summary>
    /// Each value the view shows is held in a Property field from EZData and exposed twice: as the
    /// Property itself for binding, and as a plain get/set wrapper that reads or writes its value.
    /// </summary>
    private readonly Property<string> _privateCloseTextProperty = new Property<string>();

    public Property<string> CloseTextProperty
    {
        get { return _privateCloseTextProperty; }
    }

    public string CloseText
    {
        get { return CloseTextProperty.GetValue(); }
        set { CloseTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privatePlayerNameProperty = new Property<string>();

    public Property<string> PlayerNameProperty
    {
        get { return _privatePlayerNameProperty; }
    }

    public string PlayerName
    {
        get { return PlayerNameProperty.GetValue(); }
        set { PlayerNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Set to false in CreateControls. It becomes true only when AllianceGetted finds this player
    /// among the members of the matching alliance, so the crest stays hidden otherwise.
    /// </summary>
    private readonly Property<bool> _privateAllianceVisibilityProperty = new Property<bool>();

    public Property<bool> AllianceVisibilityProperty
    {
        get { return _privateAllianceVisibilityProperty; }
    }

    public bool AllianceVisibility
    {
        get { return AllianceVisibilityProperty.GetValue(); }
        set { AllianceVisibilityProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAllianceTitleProperty = new Property<string>();

    public Property<string> AllianceTitleProperty
    {
        get { return _privateAllianceTitleProperty; }
    }

    public string AllianceTitle
    {
        get { return AllianceTitleProperty.GetValue(); }
        set { AllianceTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAllianceNameProperty = new Property<string>();

    public Property<string> AllianceNameProperty
    {
        get { return _privateAllianceNameProperty; }
    }

    public string AllianceName
    {
        get { return AllianceNameProperty.GetValue(); }
        set { AllianceNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCopyTextProperty = new Property<string>();

    public Property<string> CopyTextProperty
    {
        get { return _privateCopyTextProperty; }
    }

    public string CopyText
    {
        get { return CopyTextProperty.GetValue(); }
        set { CopyTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSendMessageTextProperty = new Property<string>();

    public Property<string> SendMessageTextProperty
    {
        get { return _privateSendMessageTextProperty; }
    }

    public string SendMessageText
    {
        get { return SendMessageTextProperty.GetValue(); }
        set { SendMessageTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateBlackListTextProperty = new Property<string>();

    public Property<string> BlackListTextProperty
    {
        get { return _privateBlackListTextProperty; }
    }

    public string BlackListText
    {
        get { return BlackListTextProperty.GetValue(); }
        set { BlackListTextProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateIconProperty = new Property<Texture2D>();

    public Property<Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }

    public Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

    public Property<Texture2D> AvatarProperty
    {
        get { return _privateAvatarProperty; }
    }

    public Texture2D Avatar
    {
        get { return AvatarProperty.GetValue(); }
        set { AvatarProperty.SetValue(value); }
    }

    private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

    public Property<Texture2D> FormTextureProperty
    {
        get { return _privateFormTextureProperty; }
    }

    public Texture2D FormTexture
    {
        get { return FormTextureProperty.GetValue(); }
        set { FormTextureProperty.SetValue(value); }
    }

    /// <summary>
    /// This flag and the three after it drive press highlights. Each Press*Start method sets its
    /// flag to true and the matching Press*End method sets it back to false.
    /// </summary>
    private readonly Property<bool> _privateClickNameEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickNameEffectEnableProperty
    {
        get { return _privateClickNameEffectEnableProperty; }
    }

    public bool ClickNameEffectEnable
    {
        get { return ClickNameEffectEnableProperty.GetValue(); }
        set { ClickNameEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickMessageEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickMessageEffectEnableProperty
    {
        get { return _privateClickMessageEffectEnableProperty; }
    }

    public bool ClickMessageEffectEnable
    {
        get { return ClickMessageEffectEnableProperty.GetValue(); }
        set { ClickMessageEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickBlackListEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickBlackListEffectEnableProperty
    {
        get { return _privateClickBlackListEffectEnableProperty; }
    }

    public bool ClickBlackListEffectEnable
    {
        get { return ClickBlackListEffectEnableProperty.GetValue(); }
        set { ClickBlackListEffectEnableProperty.SetValue(value); }
    }

    private readonly Property<string> _privateKingdomNameProperty = new Property<string>();

    public Property<string> KingdomNameProperty
    {
        get { return _privateKingdomNameProperty; }
    }

    public string KingdomName
    {
        get { return KingdomNameProperty.GetValue(); }
        set { KingdomNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Both positions are chosen in CreateControls, and their values depend on whether the player
    /// has an alliance.
    /// </summary>
    private readonly Property<Vector3> _privateIconPositionProperty = new Property<Vector3>();

    public Property<Vector3> IconPositionProperty
    {
        get { return _privateIconPositionProperty; }
    }

    public Vector3 IconPosition
    {
        get { return IconPositionProperty.GetValue(); }
        set { IconPositionProperty.SetValue(value); }
    }

    private readonly Property<Vector3> _privateLabelsPositionProperty = new Property<Vector3>();

    public Property<Vector3> LabelsPositionProperty
    {
        get { return _privateLabelsPositionProperty; }
    }

    public Vector3 LabelsPosition
    {
        get { return LabelsPositionProperty.GetValue(); }
        set { LabelsPositionProperty.SetValue(value); }
    }
    
    /// <summary>
    /// Plays the close sound, then steps back one panel. SendMessage calls this too, before it
    /// opens the enemy panel.
    /// </summary>
    public void Close()
    {
        SoundManager.Instance.PlaySoundByName("window_close");
        PanelManager.Back();
    }
    
    /// <summary>
    /// Every server subscription this block can hold is removed, since the panel can close before a
    /// reply arrives.
    /// </summary>
    public override void Clean()
    {
        base.Clean ();
        Core.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
        Core.Server.Alliance.AllianceInfo -= AllianceGetted;
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        _chatData.NameUpdateEvent -= ChatDataOnNameUpdateEvent;
    }

    /// <summary>
    /// Toggles the general click highlight while the card itself is held.
    /// </summary>
    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
 
	/// <summary>
	/// Blacklist, message and profile actions do nothing until the user statistic reply has
	/// arrived.
	/// </summary>
	public void AddToBlackList()
	{
        if (_statistic == null)
            return;

		PanelManager.OpenAddBlacklistUserDialog(_statistic.User);
	}
 
    /// <summary>
    /// The statistic is passed under the key "user". If GetPanelByType finds no EnemyPlayerPanel,
    /// the tab switch is skipped and the panel stays on its default tab.
    /// </summary>
    public void SendMessage()
    {
		if(_statistic == null)
			return;
	
        PanelData data = new PanelData();
        data.Set("user", _statistic);
        // The card is closed first, then the enemy panel opens and is switched to the message tab.
        Close();
        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
        var panel = PanelManager.Instance.GetPanelByType(typeof (EnemyPlayerPanel)) as EnemyPlayerPanel;

        if(panel != null)
            panel.SetTab((int)EnemyPlayerPanel.EnemyPlayerPanelTab.Mail);
    }
    
	/// <summary>
	/// Opens the same panel with the same "user" data as SendMessage, but it neither closes this
	/// card nor switches the tab.
	/// </summary>
	public void OpenPlayerInfo()
	{
		if(_statistic == null)
			return;
	
        PanelData data = new PanelData();
        data.Set("user", _statistic);

        PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), data);
	}
    
	/// <summary>
	/// Both objects are read from this control's panel data, under the keys "ChatContoll" and
	/// "ChatData", so the opener must have set both. The keyboard is shown only when the input has
	/// a UIInputEx child.
	/// </summary>
	public void CopyName()
	{
        ChatInputFieldControl chatFieldControl = Data.Get<ChatInputFieldControl>("ChatContoll");  
        ChatData chatData = Data.Get<ChatData>("ChatData");
	
        var inputField = chatFieldControl.Instance.gameObject.GetComponentInChildren<UIInputEx>();
        
		if(inputField != null)
			inputField.ShowKeyboard();
			
		// Appends "first last" to whatever is already typed, then returns to chat.
		chatFieldControl.CurrentText += chatData.FirstName + " " + chatData.LastName;
		PanelManager.Back();
	}
	
	public void PressNameStart()
	{
		ClickNameEffectEnable = true;
	}
	
	public void PressNameEnd()
	{
		ClickNameEffectEnable = false;
	}
	
	public void PressMessageStart()
	{
		ClickMessageEffectEnable = true;
	}
	
	public void PressMessageEnd()
	{
		ClickMessageEffectEnable = false;
	}

	public void PressBlackListStart()
	{
		ClickBlackListEffectEnable = true;
	}
	
	public void PressBlackListEnd()
	{
		ClickBlackListEffectEnable = false;
	}
    
	/// <summary>
	/// The base controls are built first, then the bound texts are filled, and then the server
	/// requests are sent with their handlers subscribed.
	/// </summary>
	protected override void CreateControls ()
	{
		base.CreateControls ();
		
        CloseText = Language.Common.Close;
        PlayerName = _chatData.FirstName;
        // NGUI colour tags: caption in one colour, kingdom name in another. This throws if the
        // kingdom id is not in KingdomsById.
        KingdomName = "[" + _kingdom_caption_color + "]" + Language.Common.Kingdom + " [" + _kingdom_text_color + "]" + Core.Game.KingdomManager.KingdomsById[_chatData.KingdomId].Name;
        // Keeps PlayerName in step if the chat data reports a new name; removed in Clean.
        _chatData.NameUpdateEvent += ChatDataOnNameUpdateEvent;
        AllianceVisibility = false;
		
		// Alliance id 0 means no alliance; the avatar and labels then move to fill the space of
		// the hidden crest.
		if(_chatData.AlianceId != 0)
		{
			AllianceTitle = Language.Mail_Dialog.Alliance;
            // AllianceGetted listens on the shared AllianceInfo event, so it checks the reply's id
            // itself.
            Core.Game.AllianceManager.GetAllianceInfo(_chatData.AlianceId);
            Core.Server.Alliance.AllianceInfo += AllianceGetted;
			// With an alliance, the avatar icon sits at (89, 61) and the labels at (0, -80).
			// Without one, they move to (0, 44) and (0, -108), which puts the labels 28 units
			// lower.
			IconPosition = new Vector3(89, 61); 
			LabelsPosition = new Vector3(0, -80); 
		}
		else
		{
			IconPosition = new Vector3(0, 44); 
			LabelsPosition = new Vector3(0, -108); 
		}

		CopyText = Language.Chat_Dialog.CopyName;
		SendMessageText = Language.Chat_Dialog.SendMessage;
		BlackListText = Language.Chat_Dialog.ToBlackList;
	
		string photo = _chatData.Photo;
		
		// Users without a photo get the default avatar resource.
		if(string.IsNullOrEmpty(photo))
			photo = "GUI/Avatars/avatar_0";
		
		Avatar = Resources.Load<Texture2D>(photo);
		// The reply is stored by InfoGetted and unlocks the statistic-gated actions.
		Core.Server.Enemy.RequestUserStatistic(_chatData.UserId);
		Core.Server.Enemy.UserStatisticReceivedEvent += InfoGetted;
	}

    private void ChatDataOnNameUpdateEvent()
    {
        PlayerName = _chatData.FirstName;
    }

	/// <summary>
	/// Stores the first statistic reply received after subscribing and unsubscribes right away, so
	/// later replies do not overwrite it.
	/// </summary>
	private void InfoGetted (Data.UserStatistic statistic)
	{
		_statistic = statistic;
		Core.Server.Enemy.UserStatisticReceivedEvent -= InfoGetted;
	}
	
	public void OpenAlliance()
	{
        // Removing before adding keeps repeated taps from stacking handlers, so the panel opens
        // once per reply.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;
        Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
		// _allianceId is set only in AllianceGetted, so this request uses the id taken from that
		// reply.
		Core.Game.AllianceManager.GetAllianceInfo(_allianceId);
	}
	
	/// <summary>
	/// AllianceInfo is shared, so this can receive a reply for another request; the crest only
	/// shows if this player is listed as a member.
	/// </summary>
	private void AllianceGetted (AllianceData data)
	{
		if(data.Id != _chatData.AlianceId)
			return;
		
		// For example, an alliance named Wolves yields "[DCA563]Alliance: [FFBF36]Wolves", where
		// the caption word comes from Language.Common.Alliance.
		AllianceName = "[" + _alliance_caption_color + "]" + Language.Common.Alliance + ": [" + _alliance_text_color + "]" + data.Name;
		_allianceId = data.Id;
		
        // Scans the member list for this chat user; a player not found there keeps the crest
        // hidden.
        foreach (var member in data.Members.List)
		{
			if(member.User.Id != _chatData.UserId)
				continue;
				
			AllianceVisibility = true;
			
			// Gerb is expected as "icon;form;color;…" with at least 4 parts. Indexes are 0-based
			// while the dictionaries are keyed from 1, hence +1.
			string[] colors = data.Gerb.Split(';');
			
			if(colors.Length < 4)
				return;
			
			string formId = colors[1];
			string colorId = colors[2];
			// Worked example: for a Gerb of "2;0;3;5", the icon key is 3 (part 0 plus 1), the
			// colour key is 4 (part 2 plus 1) and the form key within that colour is 1 (part 1
			// plus 1).
			string iconId = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(colors[0]) + 1].AssetId;
			
			SetImage(IconProperty, iconId);
			
			CrestColor color = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorId) + 1];
			string formAssetId = color.Forms[Convert.ToInt32(formId) + 1].AssetId;
			SetImage(FormTextureProperty, formAssetId);
		}
		
        // Reached once the member loop finishes. The return inside the loop for a short Gerb skips
        // this line, and removal is then left to Clean.
        Core.Server.Alliance.AllianceInfo -= AllianceGetted;
	}
	
    private void EnemyAllianceInfoHandler(AllianceData allianceData)
    {
        // Unsubscribes first, so each OpenAlliance call opens the panel at most once. The panel is
        // opened with _allianceId, not with the id from this reply.
        Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

        PanelData data = new PanelData();
        data.Set("allianceId", _allianceId);
        PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), data);
        SoundManager.Instance.PlaySoundByName("alliance", "");
    }

	#region params
	/// <summary>
	/// Hex RGB values placed inside NGUI [RRGGBB] colour tags. Caption and text use different
	/// shades in both the kingdom line and the alliance line.
	/// </summary>
	private const string _kingdom_caption_color = "DCA563";
	private const string _kingdom_text_color = "FFBF36";
	private const string _alliance_caption_color = "DCA563";
	private const string _alliance_text_color = "FFBF36";
	#endregion
	
	/// <summary>
	/// _chatData is set once by the constructor. _statistic stays null until InfoGetted runs, and
	/// _allianceId stays 0 until AllianceGetted matches.
	/// </summary>
	private Data.ChatData _chatData;
	private Data.UserStatistic _statistic;
	private int _allianceId;
		
	/// <summary>
	/// Loads the "ChatPanel/ChatPlayerMenu" view. The panel data must carry a ChatData under
	/// "ChatData", because CreateControls reads it without a null check.
	/// </summary>
	public ChatPlayerInformationBlock(PanelData data) : base("ChatPanel/ChatPlayerMenu")
	{
		_chatData = data.Get<ChatData>("ChatData");
	}
}
