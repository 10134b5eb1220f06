/*
 * Shows one alliance member's row in a competition. CreateControls copies the member's name,
 * points and avatar, and whether the member is the current user, into Property values. A press
 * turns a click effect on and off. ShowInfoClick subscribes a one-shot handler to the enemy
 * statistic event and requests that user's statistic; the handler removes itself and opens the
 * enemy player panel with the result. Clean also removes the handler, so a reply that arrives
 * after cleanup does not reach the row. A member without a User gets an empty name and the default
 * avatar, and ignores presses and info clicks.
 */
using System;
using Data;
using EZData;
using UnityEngine;

public class CompetitionAllianceMemberControl : DynamicControl
{
	/// <summary>
	/// Row data, set once in the constructor. Its User may be null, and every method here that
	/// reads User checks for that first.
	/// </summary>
	private readonly UserCompetitionMemberData _member;

	private readonly Property<string> _privateNicknameProperty = new Property<string>();

	private readonly Property<string> _privateRatingProperty = new Property<string>();

	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();

	private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateAvatarProperty = new Property<Texture2D>();

	/// <summary>
	/// Each displayed value is held in a Property object returned by its ...Property getter; the
	/// matching plain property reads and writes that object through GetValue and SetValue.
	/// </summary>
	public Property<string> NicknameProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateNicknameProperty;
		}
	}

	public string Nickname
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return NicknameProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			NicknameProperty.SetValue(value);
		}
	}

	public Property<string> RatingProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateRatingProperty;
		}
	}

	public string Rating
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return RatingProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			RatingProperty.SetValue(value);
		}
	}

	public Property<bool> SelectedProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateSelectedProperty;
		}
	}

	public bool Selected
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return SelectedProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			SelectedProperty.SetValue(value);
		}
	}

	public Property<bool> ClickEffectEnableProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public Property<Texture2D> AvatarProperty
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return _privateAvatarProperty;
		}
	}

	public Texture2D Avatar
	{
		[System.Diagnostics.DebuggerHidden]
		get
		{
			return AvatarProperty.GetValue();
		}
		[System.Diagnostics.DebuggerHidden]
		set
		{
			AvatarProperty.SetValue(value);
		}
	}

	public CompetitionAllianceMemberControl(UserCompetitionMemberData member)
		: base("Competitions/CompetitionAllianceMemberControl")
	{
		_member = member;
	}

	public void ShowInfoClick()
	{
		if (_member.User != null)
		{
			Core.Game.EnemyManager.StatisticReceived += UserStatisticReceivedHandler;
			Core.Game.EnemyManager.RequestStatistic(_member.User.Id);
		}
	}

	public void PressStart()
	{
		if (_member.User != null)
		{
			ClickEffectEnable = true;
		}
	}

	public void PressEnd()
	{
		if (_member.User != null)
		{
			ClickEffectEnable = false;
		}
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// CreateControls checks User for null, like the click handlers above.
		Nickname = (_member.User != null) ? _member.User.Name : string.Empty;
		Rating = Helper.FormatNumberWithSeparator(_member.Points, 0);
		string photo = (_member.User != null) ? _member.User.Photo : null;
		// The avatar source depends on the photo value: an empty value loads the default resource,
		// a value containing "http" anywhere is handed to Helper.GetUserFBAvatar together with
		// AvatarProperty, and anything else is loaded as a Resources path.
		if (string.IsNullOrEmpty(photo))
		{
			Avatar = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
		}
		else if (photo.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(photo, AvatarProperty);
		}
		else
		{
			Avatar = Resources.Load<Texture2D>(photo);
		}
		// The row is highlighted only when the member's id equals the current user's id; a member
		// without a User is never selected.
		Selected = _member.User != null && _member.User.Id == Core.Game.User.Id;
	}

	private void UserStatisticReceivedHandler(UserStatistic user)
	{
		// Removing itself first makes the handler one-shot, so a later statistic event does not
		// open a second panel from this row.
		Core.Game.EnemyManager.StatisticReceived -= UserStatisticReceivedHandler;
		PanelData panelData = new PanelData();
		panelData.Set("user", user);
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData, -1f);
	}
}
