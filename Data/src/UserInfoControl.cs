/*
 * Shows another user's name, alliance and avatar, with one action button whose meaning depends on
 * the "type" entry in Data. In blacklist mode the button unblocks the user after a confirmation
 * alert; otherwise it opens that player's panel on the mail tab. Opening the panel is
 * asynchronous: InfoBtnClick asks EnemyManager for statistics, and the StatisticReceived handler
 * opens EnemyPlayerPanel. That handler is subscribed in the constructor and removed in Clean, and
 * _writeMessage carries the tab choice from the click to it. UpdateData fills the alliance and
 * avatar from a UserData supplied by the caller.
 */
using System;
using Data;
using EZData;
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections.Generic;

public class UserInfoControl : DialogControl
{
	private readonly Int32 _userId;
	private readonly String _userName;
	/// <summary>
	/// Set just before a statistics request made from the message button, and cleared when
	/// statistics arrive, so a later info request opens the Info tab.
	/// </summary>
	private Boolean _writeMessage;

	private readonly Property<String> _privateAllianceCaptionProperty = new Property<String>();
	private readonly Property<String> _privateNameProperty = new Property<String>();
	private readonly Property<String> _privateAllianceProperty = new Property<String>();
	private readonly Property<String> _privateUnblockButtonTextProperty = new Property<String>();
	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	public UserInfoControl(Int32 userId, String userName)
		: base(@"BlackListPannel/InfoDialog/UserInfoBlockWithoutCoords")
	{
		this._userId = userId;
		this._userName = userName;

		Core.Game.EnemyManager.StatisticReceived += EnemyManager_StatisticReceived;
	}

	public Property<String> AllianceCaptionProperty
	{
		get { return this._privateAllianceCaptionProperty; }
	}

	public String AllianceCaption
	{
		get { return this.AllianceCaptionProperty.GetValue(); }
		set { this.AllianceCaptionProperty.SetValue(value); }
	}

	public Property<String> NameProperty
	{
		get { return this._privateNameProperty; }
	}

	public String Name
	{
		get { return this.NameProperty.GetValue(); }
		set { this.NameProperty.SetValue(value); }
	}

	public Property<String> AllianceProperty
	{
		get { return this._privateAllianceProperty; }
	}

	public String Alliance
	{
		get { return this.AllianceProperty.GetValue(); }
		set { this.AllianceProperty.SetValue(value); }
	}

	public Property<String> UnblockButtonTextProperty
	{
		get { return this._privateUnblockButtonTextProperty; }
	}

	public String UnblockButtonText
	{
		get { return this.UnblockButtonTextProperty.GetValue(); }
		set { this.UnblockButtonTextProperty.SetValue(value); }
	}

	public Property<Texture2D> AvatarProperty
	{
		get { return this._privateAvatarProperty; }
	}

	public Texture2D Avatar
	{
		get { return this.AvatarProperty.GetValue(); }
		set { this.AvatarProperty.SetValue(value); }
	}
	public override Point PreferableSize
	{
		get { return new Point(530, 225); }
	}

	public override void Clean()
	{
		Core.Game.EnemyManager.StatisticReceived -= EnemyManager_StatisticReceived;

		base.Clean();
	}

	/// <summary>
	/// The received statistic is not compared with _userId, so any statistic that arrives while
	/// this dialog is subscribed opens the panel.
	/// </summary>
	private void EnemyManager_StatisticReceived(UserStatistic v)
	{
		PanelData panelData = new PanelData();
		panelData.Set("user", v);
		panelData.Set("activeTab", _writeMessage ? EnemyPlayerPanel.EnemyPlayerPanelTab.Mail : EnemyPlayerPanel.EnemyPlayerPanelTab.Info);
		_writeMessage = false;
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData, -1);
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
		// Uses the same type check as UnblockClick, so the label always matches the action the
		// button performs.
		UnblockButtonText = Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist
			? Language.Common.Deblock
			: Language.Common.Message;
		Name = this._userName;
	}

	public void UnblockClick()
	{
		if (Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist)
		{
			// "Yes" runs UnblockUser; "No" only calls PanelManager.Back.
			PanelManager.OpenAlertDialog(Language.Information_AboutOtherPlayers_Dialog.DeblockPlayer,
				Language.Information_AboutOtherPlayers_Dialog.YouSureYouWantToDeblockThisPlayer,
				UnblockUser,
				Language.Common.Yes,
				PanelManager.Back,
				Language.Common.Noo);
		}
		else
		{
			// Sends the message path through the normal info request; only the flag changes the
			// tab that opens.
			_writeMessage = true;
			InfoBtnClick();
		}
	}

	private void UnblockUser()
	{
		// The removal API takes a list, so the single id is wrapped in one.
		List<Int32> list = new List<Int32> { this._userId };
		Core.Server.BlackList.RemoveBlackusers(list);
		// Back is called twice, stepping back two levels in PanelManager after the confirmation.
		PanelManager.Back();
		PanelManager.Back();
	}

	public void InfoBtnClick()
	{
		Core.Game.EnemyManager.RequestStatistic(_userId);
	}

	public void UpdateData(UserData userData)
	{
		// A non-empty tag gives "[TAG]Name" with no space, e.g. tag "ABC" and name "Wolves" gives
		// "[ABC]Wolves"; an empty tag shows the localized placeholder.
		if (userData.Alliance.Tag.Length > 0)
		{
			Alliance = "[" + userData.Alliance.Tag + "]" + userData.Alliance.Name;
		}
		else
		{
			Alliance = Language.Bookmarks_Dialog.ThereIsNot;
		}
		String path = userData.Photo;
		// A null or empty photo path falls back to the bundled default avatar resource.
		if (String.IsNullOrEmpty(path))
		{
			path = "GUI/Avatars/avatar_0";
		}
		Avatar = Resources.Load<Texture2D>(path);
	}
}
