/*
 * Renders one chat row with optional VIP and rank icons, the sender's name, a time and the message
 * text. These are reached through BaseMessageHelper on the prefab. The constructor picks the icon
 * sprites, and CreateControls fills in the name and text. SetActive fills in the time, colour and
 * layout each time the row becomes visible. While the row is visible it listens for the sender's
 * name changing and re-lays itself out. Clicking the name opens either a player dialog or an
 * alliance member dialog. That can mean waiting for the alliance info to arrive from the server
 * first.
 */
using System;
using UnityEngine;
using System.Text;

public class BaseMessage : DynamicControl
{
	private BaseMessageHelper _helper;
	protected Data.ChatData _chatData;
	protected ChatInputFieldControl _chatFieldControl;
	
	public bool RankEnabled
	{
		get { return _helper.Rank.gameObject.activeSelf; }
		set { _helper.Rank.gameObject.SetActive(value); }
	}
	
	public bool VipEnabled
	{
		get { return _helper.Vip.gameObject.activeSelf; }
		set { _helper.Vip.gameObject.SetActive(value); }
	}
	
	public string VipSprite { get; protected set; }
	public string RankSprite { get; protected set; }
	
	public Vector3 VipPosition
	{
		get { return _helper.Vip.transform.localPosition; }
		set { _helper.Vip.transform.localPosition = value; }
	}
	
	public Vector3 RankPosition
	{
		get { return _helper.Rank.transform.localPosition; }
		set { _helper.Rank.transform.localPosition = value; }
	}
	
	public Vector3 NamePosition
	{
		get { return _helper.Name.transform.localPosition; }
		set { _helper.Name.transform.localPosition = value; }
	}
	
	public Vector3 MessagePosition
	{
		get { return _helper.Message.transform.localPosition; }
		set { _helper.Message.transform.localPosition = value; }
	}
	
	public string Time
	{
		get { return _helper.Time.text; }
		set { _helper.Time.text = value; }
	}
	
	public string Name
	{
		get { return _helper.Name.text; }
		set { _helper.Name.text = value; }
	}
	
	public string Message
	{
		get { return _helper.Message.text; }
		set { _helper.Message.text = value; }
	}
	
	public Color MessageColor
	{
		get { return _helper.Message.color; }
		set { _helper.Message.color = value; }
	}
	
	public void ElementClick(object cmd, object param)
	{
		// A click on a map link in the text navigates to its point. Payloads that don't parse to a
		// point are ignored.
		Point point = DataHelper.GetPointFromMessage(param);
		if (point == null)
			return;
			
		Core.Game.KingdomManager.NavigateToLocation(point, true);
	}
	
	public virtual void NameClick()
	{
		// Clicking your own name does nothing.
		if (Core.Game.User.Id == _chatData.UserId)
			return;

		SoundManager.Instance.PlaySoundByName("click_base");
		
		if (Core.Game.User.Alliance == null)
			OpenUserPanel();
		else if(Core.Game.User.Alliance.Members == null)
		{
			Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);

			// The alliance member list isn't loaded yet, so the dialog opens from
			// AllianceInfoGetted once the info arrives.
			Core.Server.Alliance.AllianceInfo += AllianceInfoGetted;
		}
		else
		{
			OpenAllianceUserPanel(Core.Game.User.Alliance);
		}
	}
		
	public override Point PreferableSize
	{
        // The height follows the rendered message label plus a 10-unit margin, so wrapped text
        // makes the row taller.
        get { return new Point(666, (int)_helper.Message.localSize.y + 10); }
	}

	public override void Clean ()
	{
		base.Clean ();

        _chatData.NameUpdateEvent -= OnNameUpdateHandler;
		// Detaches here too, in case the row is discarded before a requested alliance info
		// arrives.
		Core.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
	}
	
	public void SetActive(bool active)
	{
		// Returning early keeps the name handler from being attached twice to the same row.
		if (_helper.Content.activeSelf == active)
			return;
			
		_helper.Content.SetActive(active);
		
		if(!active)
		{
			// Hidden rows stop following name changes; becoming visible again re-attaches the
			// handler.
			_chatData.NameUpdateEvent -= OnNameUpdateHandler;
			return;
		}
		
		if (VipEnabled)
			_helper.Vip.spriteName = VipSprite;
			
		if (RankEnabled)
			_helper.Rank.spriteName = RankSprite;
			
		Time = _chatData.Time.ToString("HH:mm");
		// The user's own messages get the lighter colour; everyone else's get the darker one.
		MessageColor = _chatData.UserId == Core.Game.User.Id ? new Color(1.0f, .894f, .612f) : new Color(.863f, .647f, .388f);

        _chatData.NameUpdateEvent += OnNameUpdateHandler;

        UpdateElementsPosition();
		UpdateEvents();
		UpdateMessageWidth();
    }
	
	protected override void CreateControls()
	{
		base.CreateControls();
		
		_helper = Instance.GetComponent<BaseMessageHelper>();
		
		if(!_helper)
		{
			Core.LogError("Failed to find BaseMessageHelper component");
			return;
		}
		
		// An empty sprite name from the constructor hides that icon.
		RankEnabled = !string.IsNullOrEmpty(RankSprite);
		VipEnabled = !string.IsNullOrEmpty(VipSprite);

        Name = _chatData.FirstName + ": ";
        Message = _chatData.Message;

        UpdateElementsPosition();
		UpdateMessageWidth();
	}
	
	private void UpdateEvents()
	{
		var forwards = Instance.transform.Find("content").GetComponentsInChildren<UIForwardEvents>(true);
		// The forwarders are pointed at the parent list's scroll content, the same path
		// BaseChatTab stores as ScrollContent.
		var root = Parent.Instance.gameObject.transform.Find("view/content").gameObject;
		
		if(forwards == null)
			return;
			
		for (int i = 0; i < forwards.Length; i++)
		    forwards[i].target = root;
	}

    private void OnNameUpdateHandler()
    {
        // The height is captured before the relayout so the parent is only asked to relayout when
        // the row's height actually changes.
        var height = PreferableSize.Y;
        Name = _chatData.FirstName + ": ";
        UpdateElementsPosition();
        UpdateMessageWidth();
        _helper.Message.Update();

        if (height == PreferableSize.Y)
            return;

        UIWidget.height = PreferableSize.Y;
        Parent.Update();
    }

	private void UpdateMessageWidth()
	{
		// The message is placed at x 78 by UpdateElementsPosition, which leaves it 562 units wide.
		_helper.Message.width = 640 - (int)MessagePosition.x;
	}
	
	private void UpdateElementsPosition()
	{
		// Icons and name are laid out from x 78. With VIP and rank: VIP at 78, rank at 116, name
		// at 148. With VIP only, the name is at 116. With rank only: rank at 78, name at 110.
		int position = 78;
		
		if (VipEnabled)
			VipPosition = new Vector3(position, 5.0f);
		
		if (RankEnabled)
		{
			if(VipEnabled)
				position = 116;
				
			RankPosition = new Vector3(position, 0.0f);
			position += 32;
		}
		else if (VipEnabled)
		{
			position += 38;
		}
		
		NamePosition = new Vector3(position, 0.0f);
		
		// The builder is static and shared by every row, so it is cleared before each use.
		_spaceBuilder.Remove(0, _spaceBuilder.Length);
		var pos = _helper.Name.localSize.x;
		
		if (VipEnabled)
			pos += 38;
		
		if (RankEnabled)
			pos += 32;
		
		// Converts the width of the icons plus name into a count of leading spaces, at 6 units per
		// space. A 60-wide name with VIP only gives 98 / 6 ≈ 16.3, so 16 spaces. The first text
		// line then starts after the name, while wrapped lines start back at 78.
		pos = pos / _messege_space_count;
		
		for (int i = 0; i < Math.Round(pos); i++)
			_spaceBuilder.Append(" ");

        Message = _spaceBuilder + _chatData.Message;
		MessagePosition = new Vector3(78, 0.0f);
	}

	private void AllianceInfoGetted(Data.AllianceData alliance)
	{
		Core.Server.Alliance.AllianceInfo -= AllianceInfoGetted;
		OpenAllianceUserPanel(alliance);
	}

	private void OpenUserPanel()
	{
        PanelData data = new PanelData();
        data.Set("ChatData", _chatData);
        data.Set("ChatContoll", _chatFieldControl);
        PanelManager.Instance.OpenPanel(typeof(ChatPlayerDialog), data);
	}

	private void OpenAllianceUserPanel(Data.AllianceData alliance)
	{
        // Looks for the sender among the alliance members. If the sender isn't a member, the plain
        // player dialog opens instead.
        var memberList = alliance.Members.List;

        for (int i = 0; i < memberList.Count; i++)
        {
            if(memberList[i].User.Id != _chatData.UserId)
                continue;

            PanelData data = new PanelData();
            data.Set("ChatData", _chatData);
            data.Set("ChatContoll", _chatFieldControl);
            data.Set("fromChat", true);
            data.Set("caption", Language.Alliance_PlayerIn_PlayerMenu_Screen.Win_Name);
            data.Set("allianceMemberData", memberList[i]);

            PanelManager.Instance.OpenPanel(typeof(AlliancePlayerMenuDialog), data);
            return;
        }

        OpenUserPanel();
    }

	private static readonly StringBuilder _spaceBuilder = new StringBuilder();

	#region const
	private const int _messege_space_count = 6;

	#endregion
	
	public BaseMessage(Data.ChatData chatData, ChatInputFieldControl chatFieldControl, Braredex.Vikings.Server.API.AllianceMemberRoleType rank = Braredex.Vikings.Server.API.AllianceMemberRoleType.Member) : base("ChatPanel/ChatMessage")
	{
		_chatData = chatData;
		_chatFieldControl = chatFieldControl;
		// Members get no rank icon; other roles get their rank's icon.
		RankSprite = rank != Braredex.Vikings.Server.API.AllianceMemberRoleType.Member ? ChatIconsHelper.GetRankIconNameByRank(rank) : string.Empty;
		VipSprite = chatData.IsVip ? ChatIconsHelper.GetVipIconNameByVipLevel(_chatData.VipLevel) : string.Empty;
	}
}
