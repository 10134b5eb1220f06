/*
 * Edits the comment text attached to another user in either the blacklist or the contacts list,
 * with a live count of the remaining characters. UpdateControls fills the localized captions and
 * seeds the text with the description passed to the constructor. The change subscription made in
 * the constructor keeps the counter current and is removed in Clean. SaveClick sends the text to
 * the blacklist or contacts service, chosen by the "type" entry in Data, and then closes the
 * dialog the same way Cancel does.
 */
using Data;
using EZData;
using UnityEngine;
using GameAnalyticsSDK;
using System;

public class BlacklisrUserCommentControl : DialogControl
{
	private readonly Int32 _userId;
	private readonly String _description;

	private readonly Property<String> _privateCharactarsCaptionProperty = new Property<String>();
	private readonly Property<String> _privateCharactersCountProperty = new Property<String>();
	private readonly Property<String> _privateSaveButtonTextProperty = new Property<String>();
	private readonly Property<String> _privateCancelButtonTextProperty = new Property<String>();
	private readonly Property<String> _privateCommentTextProperty = new Property<String>();

	/// <summary>
	/// Limit used only for the remaining-characters counter in CheckSize.
	/// </summary>
	private const Int32 maxCharacters = 255;

	public BlacklisrUserCommentControl(Int32 userId, String description)
		: base(@"BlackListPannel/InfoDialog/InputCommentControl")
	{
		this._userId = userId;
		this._description = description;

		// Subscribed in the constructor rather than CreateControls; the only removal is in Clean.
		this.CommentTextProperty.OnChange += this.CheckSize;
	}

	public Property<String> CharactarsCaptionProperty
	{
		get { return this._privateCharactarsCaptionProperty; }
	}

	public String CharactarsCaption
	{
		get { return this.CharactarsCaptionProperty.GetValue(); }
		set { this.CharactarsCaptionProperty.SetValue(value); }
	}

	public Property<String> CharactersCountProperty
	{
		get { return this._privateCharactersCountProperty; }
	}

	public String CharactersCount
	{
		get { return this.CharactersCountProperty.GetValue(); }
		set { this.CharactersCountProperty.SetValue(value); }
	}

	public Property<String> SaveButtonTextProperty
	{
		get { return this._privateSaveButtonTextProperty; }
	}

	public String SaveButtonText
	{
		get { return this.SaveButtonTextProperty.GetValue(); }
		set { this.SaveButtonTextProperty.SetValue(value); }
	}

	public Property<String> CancelButtonTextProperty
	{
		get { return this._privateCancelButtonTextProperty; }
	}

	public String CancelButtonText
	{
		get { return this.CancelButtonTextProperty.GetValue(); }
		set { this.CancelButtonTextProperty.SetValue(value); }
	}

	public Property<String> CommentTextProperty
	{
		get { return this._privateCommentTextProperty; }
	}

	public String CommentText
	{
		get { return this.CommentTextProperty.GetValue(); }
		set { this.CommentTextProperty.SetValue(value); }
	}

	public override Point PreferableSize
	{
		get { return new Point(530, 340); }
	}

	public override void Clean()
	{
		this.CommentTextProperty.OnChange -= this.CheckSize;

		base.Clean();
	}

	protected override void UpdateControls()
	{
		base.UpdateControls();

		this.CancelButtonText = Language.Common.Cancel;
		this.SaveButtonText = Language.Common.Save;
		this.CharactarsCaption = Language.Information_AboutOtherPlayers_Dialog.CommentContact;
		// CheckSize is also called directly below, so the counter is set here whether or not this
		// assignment raises OnChange.
		this.CommentText = _description;
		CheckSize();
	}

	public void SaveClick()
	{
		// When the text is unchanged, no server call is made and the dialog stays open.
		if (_description != CommentText)
		{
			// The same "type" entry also decides the button label and action in UserInfoControl.
			if (Data.Get<UserInfoDialogType>("type") == UserInfoDialogType.Blacklist)
			{
				Core.Server.BlackList.UpdateBlackuser(this._userId, CommentText);
			}
			else
			{
				Core.Server.Contacts.UpdateContact(this._userId, CommentText);
			}
			// Reuses CancelClick to play the close sound and step back after saving.
			CancelClick();
		}
	}

	public void CancelClick()
	{
		SoundManager.Instance.PlaySoundByName("window_close");
		PanelManager.Back();
	}

	private void CheckSize()
	{
		// Example: 200 characters shows "55"; 300 characters shows "0", because a negative
		// remainder is clamped to "0".
		CharactersCount = CommentText.Length > maxCharacters ? "0" : (maxCharacters - CommentText.Length).ToString();
	}
}
