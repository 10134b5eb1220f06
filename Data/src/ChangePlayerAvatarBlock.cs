/*
 * Lets the player choose an avatar from ten bundled textures or a Facebook photo, previews the
 * choice in MainAvatar, and applies it through the server. Applying either uses an owned
 * change-avatar item (Use) or spends gold first (BuyAndUse). CreateControls must run first: it
 * fills item count, price and labels, and sets both _oldAvatarUrl and _newAvatarUrl to the current
 * avatar. Clicks update only _newAvatarUrl and SelectedAvatar. Both apply paths reject a selection
 * equal to the old avatar, set _waitingForUse, and subscribe to BasePlugin.Waiting.
 * WaitUseCommandHandler then clears the flag, unsubscribes, and goes back once the command ends.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using ItemType = Braredex.Vikings.Server.API.Dictionary.ItemType;

internal class ChangePlayerAvatarBlock : DynamicControl
{
	#region Fields

	/// <summary>
	/// Set when a change request is sent and cleared by WaitUseCommandHandler. While true, further
	/// Use or BuyAndUse calls return early.
	/// </summary>
	protected bool _waitingForUse = false;
	/// <summary>
	/// The avatar at the time of opening. CorrectAvatar compares the selection against it.
	/// </summary>
	private string _oldAvatarUrl;
	/// <summary>
	/// The current selection: either a resource path such as "GUI/Avatars/avatar_4" or the Facebook
	/// avatar URL.
	/// </summary>
	private string _newAvatarUrl;

	private readonly EZData.Property<string> _privateSelectAvatarLabelProperty = new EZData.Property<string>();
	private readonly EZData.Property<Texture2D> _privateAvatar1Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar2Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar3Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar4Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar5Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar6Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar7Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar8Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar9Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatar10Property = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateMainAvatarProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<Texture2D> _privateAvatarFbProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateFbAvaTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateCopyBtnLabelProperty = new EZData.Property<string>();
	private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
	private readonly EZData.Property<string> _privateChangeAvatarItemDescriptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privatehasItemProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateFBConnectedProperty = new EZData.Property<bool>();
	/// <summary>
	/// Backing value for SelectedAvatar: 1 to 10 for the bundled avatars, 11 for the Facebook
	/// photo.
	/// </summary>
	private readonly EZData.Property<int> _privateSelectedAvatarProperty = new EZData.Property<int>();

	#endregion Fields

	#region Constructors

	public ChangePlayerAvatarBlock() : base("ChangePlayerAvatar/ChangePlayerAvatar")
	{
	}

	#endregion Constructors

	#region Properties

	public EZData.Property<string> SelectAvatarLabelProperty
	{
		get { return _privateSelectAvatarLabelProperty; }
	}

	public string SelectAvatarLabel
	{
		get { return SelectAvatarLabelProperty.GetValue(); }
		set { SelectAvatarLabelProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar1Property
	{
		get { return _privateAvatar1Property; }
	}

	public Texture2D Avatar1
	{
		get { return Avatar1Property.GetValue(); }
		set { Avatar1Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar2Property
	{
		get { return _privateAvatar2Property; }
	}

	public Texture2D Avatar2
	{
		get { return Avatar2Property.GetValue(); }
		set { Avatar2Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar3Property
	{
		get { return _privateAvatar3Property; }
	}

	public Texture2D Avatar3
	{
		get { return Avatar3Property.GetValue(); }
		set { Avatar3Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar4Property
	{
		get { return _privateAvatar4Property; }
	}

	public Texture2D Avatar4
	{
		get { return Avatar4Property.GetValue(); }
		set { Avatar4Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar5Property
	{
		get { return _privateAvatar5Property; }
	}

	public Texture2D Avatar5
	{
		get { return Avatar5Property.GetValue(); }
		set { Avatar5Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar6Property
	{
		get { return _privateAvatar6Property; }
	}

	public Texture2D Avatar6
	{
		get { return Avatar6Property.GetValue(); }
		set { Avatar6Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar7Property
	{
		get { return _privateAvatar7Property; }
	}

	public Texture2D Avatar7
	{
		get { return Avatar7Property.GetValue(); }
		set { Avatar7Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar8Property
	{
		get { return _privateAvatar8Property; }
	}

	public Texture2D Avatar8
	{
		get { return Avatar8Property.GetValue(); }
		set { Avatar8Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar9Property
	{
		get { return _privateAvatar9Property; }
	}

	public Texture2D Avatar9
	{
		get { return Avatar9Property.GetValue(); }
		set { Avatar9Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> Avatar10Property
	{
		get { return _privateAvatar10Property; }
	}

	public Texture2D Avatar10
	{
		get { return Avatar10Property.GetValue(); }
		set { Avatar10Property.SetValue(value); }
	}

	public EZData.Property<Texture2D> MainAvatarProperty
	{
		get { return _privateMainAvatarProperty; }
	}

	public Texture2D MainAvatar
	{
		get { return MainAvatarProperty.GetValue(); }
		set { MainAvatarProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> AvatarFbProperty
	{
		get { return _privateAvatarFbProperty; }
	}

	public Texture2D AvatarFb
	{
		get { return AvatarFbProperty.GetValue(); }
		set { AvatarFbProperty.SetValue(value); }
	}

	public EZData.Property<string> FbAvaTextProperty
	{
		get { return _privateFbAvaTextProperty; }
	}

	public string FbAvaText
	{
		get { return FbAvaTextProperty.GetValue(); }
		set { FbAvaTextProperty.SetValue(value); }
	}

	public EZData.Property<string> CopyBtnLabelProperty
	{
		get { return _privateCopyBtnLabelProperty; }
	}

	public string CopyBtnLabel
	{
		get { return CopyBtnLabelProperty.GetValue(); }
		set { CopyBtnLabelProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	public EZData.Property<string> CountProperty
	{
		get { return _privateCountProperty; }
	}

	public string Count
	{
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	public EZData.Property<string> BuyAndUseButtonTextProperty
	{
		get { return _privateBuyAndUseButtonTextProperty; }
	}

	public string BuyAndUseButtonText
	{
		get { return BuyAndUseButtonTextProperty.GetValue(); }
		set { BuyAndUseButtonTextProperty.SetValue(value); }
	}

	public EZData.Property<string> UseButtonTextProperty
	{
		get { return _privateUseButtonTextProperty; }
	}

	public string UseButtonText
	{
		get { return UseButtonTextProperty.GetValue(); }
		set { UseButtonTextProperty.SetValue(value); }
	}

	public EZData.Property<int> PriceProperty
	{
		get { return _privatePriceProperty; }
	}

	public int Price
	{
		get { return PriceProperty.GetValue(); }
		set { PriceProperty.SetValue(value); }
	}

	public EZData.Property<string> ChangeAvatarItemDescriptionProperty
	{
		get { return _privateChangeAvatarItemDescriptionProperty; }
	}

	public string ChangeAvatarItemDescription
	{
		get { return ChangeAvatarItemDescriptionProperty.GetValue(); }
		set { ChangeAvatarItemDescriptionProperty.SetValue(value); }
	}

	public EZData.Property<bool> hasItemProperty
	{
		get { return _privatehasItemProperty; }
	}

	public bool hasItem
	{
		get { return hasItemProperty.GetValue(); }
		set { hasItemProperty.SetValue(value); }
	}

	public EZData.Property<bool> FBConnectedProperty
	{
		get { return _privateFBConnectedProperty; }
	}

	public bool FBConnected
	{
		get { return FBConnectedProperty.GetValue(); }
		set { FBConnectedProperty.SetValue(value); }
	}

	public EZData.Property<int> SelectedAvatarProperty
	{
		get { return _privateSelectedAvatarProperty; }
	}

	public int SelectedAvatar
	{
		get { return SelectedAvatarProperty.GetValue(); }
		set { SelectedAvatarProperty.SetValue(value); }
	}

	public override Point PreferableSize
	{
		get { return new Point(530, 700); }
	}

	#endregion Properties

	#region Events

	#endregion Events

	#region Methods

	/// <summary>
	/// Closes every panel, records the deposit trigger type before firing the trigger event, then
	/// opens the bank with the notEnougthMoney flag set.
	/// </summary>
	public void OpenBankClick()
	{
		PanelManager.CloseAll();
		BillingStatistics.SetTriggerType(DepositTriggerType.ChangeUserAvatar);
		BillingStatistics.DepositTriggerEvent();
		var panelData = new PanelData();
		panelData.Set("notEnougthMoney", true);
		PanelManager.Instance.OpenPanel(typeof (BankPanel), panelData);
	}

	public void FbAvatarClick()
	{
		// Acts only when Facebook is logged in and the Facebook preview has been loaded into
		// AvatarFb.
		if (FB.IsLoggedIn && AvatarFb != null)
		{
			Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, MainAvatarProperty);
			_newAvatarUrl = Core.Game.FacebookManager.UserAvatarURL;
			SelectedAvatar = 11;
		}
	}

	/// <summary>
	/// num is appended to the resource path and then cast with (int), so it must be a boxed int.
	/// Any other type throws InvalidCastException. For example, 3 loads "GUI/Avatars/avatar_3" and
	/// sets SelectedAvatar to 3.
	/// </summary>
	public void AvatarClick(object num)
	{
		_newAvatarUrl = "GUI/Avatars/avatar_" + num;
		MainAvatar = Resources.Load<Texture2D>(_newAvatarUrl);
		SelectedAvatar = (int)num;
	}

	public void BuyAndUse()
	{
		// The checks run in order: no change shows an alert, and a pending request ignores the
		// click.
		if (!CorrectAvatar()) return;
		if (_waitingForUse) return;
		var item = DataHelper.GetItemInfo(ItemType.GoldChangeAvatar);
		// Compares the user's gold with the item's RealMoney price. If it is short, the alert
		// offers the bank (Yes) or going back (Noo).
		if (Core.Game.User.Money < item.RealMoney)
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
				OpenBankClick, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
		}
		else
		{
			_waitingForUse = true;
			// Sends the change with a second argument of true, unlike Use, and then waits for the
			// command result through the Waiting subscription.
			Core.Server.User.ChangeAvatar(_newAvatarUrl, true);
			BasePlugin.Waiting += WaitUseCommandHandler;
		}
	}

	/// <summary>
	/// Carries no gold check, unlike BuyAndUse. It sends the change with the default arguments and
	/// plays a sound right away.
	/// </summary>
	public void Use()
	{
		if (!CorrectAvatar()) return;
		if (_waitingForUse) return;
		Core.Server.User.ChangeAvatar(_newAvatarUrl);
		SoundManager.Instance.PlaySoundByName("construction_destruction");
		_waitingForUse = true;
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private bool CorrectAvatar()
	{
		// _oldAvatarUrl is set in CreateControls. Calling this before CreateControls would make
		// Equals throw on a null reference.
		if (_oldAvatarUrl.Equals(_newAvatarUrl))
		{
			PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChanges,
				PanelManager.Back, Language.Common.Close, null);
			return false;
		}
		return true;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		var result = DataHelper.GetItemInfo(ItemType.GoldChangeAvatar);
		var itemOptions = DataHelper.GetUserItem(ItemType.GoldChangeAvatar);
		SetImage(ImageProperty, result.IconURL);
		// A missing user item counts as zero. hasItem then becomes false, and the count text ends
		// in "x0".
		var count = itemOptions == null ? 0 : itemOptions.Count;
		hasItem = count > 0;
		Count = Language.Items_Store_Dialog.PlayerHas2 + "x" + count;
		Price = result.RealMoney;
		// Wraps the description in colour tags, with the item's localized name inside a nested
		// tag.
		ChangeAvatarItemDescription = "[dca563]" + string.Format(Language.Stronghold_Dialog.WithHelpOfItemNYouAtAnyMomentCanChangeYourIcon,
			"[ffe49c]" + (Language.Items.Name)[result.Id] + "[-]") + "[-]";

		// Both fields start equal, so applying without picking anything first triggers the
		// no-change alert.
		_oldAvatarUrl = _newAvatarUrl = Core.Game.User.Avatar;

		// An avatar containing "http" anywhere is treated as a remote photo. Anything else is
		// loaded as a local resource path.
		if (Core.Game.User.Avatar.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(Core.Game.User.Avatar, MainAvatarProperty);
		}
		else
		{
			MainAvatar = Resources.Load(Core.Game.User.Avatar) as Texture2D;
		}

		// For "GUI/Avatars/avatar_7", splitting on '_' gives "GUI/Avatars/avatar" and "7", so
		// SelectedAvatar becomes 7. A URL gives 11.
		SelectedAvatar = _oldAvatarUrl.IndexOf("http") >= 0 ? 11 : (int.Parse(_oldAvatarUrl.Split('_')[1]));
		LoadAvatars();
		SelectAvatarLabel = Language.AcquaintanceWithPlayer_Dialog.Icon;
		FbAvaText = Language.AcquaintanceWithPlayer_Dialog.PhotoFromFacebook;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = Language.Common.Apply;
		// The Facebook option and its preview are set up only when already logged in. Otherwise
		// FBConnected stays false.
		if (FB.IsLoggedIn)
		{
			FBConnected = true;
			Helper.GetUserFBAvatar(Core.Game.FacebookManager.UserAvatarURL, AvatarFbProperty);
		}
	}

	/// <summary>
	/// Resources.Load with "as Texture2D" yields null for a missing asset or a non-texture asset.
	/// That slot is then left empty.
	/// </summary>
	private void LoadAvatars()
	{
		Avatar1 = Resources.Load("GUI/Avatars/avatar_1") as Texture2D;
		Avatar2 = Resources.Load("GUI/Avatars/avatar_2") as Texture2D;
		Avatar3 = Resources.Load("GUI/Avatars/avatar_3") as Texture2D;
		Avatar4 = Resources.Load("GUI/Avatars/avatar_4") as Texture2D;
		Avatar5 = Resources.Load("GUI/Avatars/avatar_5") as Texture2D;
		Avatar6 = Resources.Load("GUI/Avatars/avatar_6") as Texture2D;
		Avatar7 = Resources.Load("GUI/Avatars/avatar_7") as Texture2D;
		Avatar8 = Resources.Load("GUI/Avatars/avatar_8") as Texture2D;
		Avatar9 = Resources.Load("GUI/Avatars/avatar_9") as Texture2D;
		Avatar10 = Resources.Load("GUI/Avatars/avatar_10") as Texture2D;
	}


	private void UserAvatarLoadedHandler()
	{
	}

	/// <summary>
	/// None updates are ignored. Any other command type ends the wait and unsubscribes, and only
	/// End closes the panel.
	/// </summary>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		if (command == CommandWaitingType.None) return;
		_waitingForUse = false;
		BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command != CommandWaitingType.End) return;
		PanelManager.Back();
	}

	#endregion Methods
}
