/*
 * Fills one row from the ReinforceData passed to the constructor, writing labels, avatar and
 * figures into EZData properties that the row's template reads. CreateControls sets the fixed
 * labels, chooses where the avatar comes from, fills the figures through UpdateValues and
 * subscribes to MarchManager.DefenceChanged, which Clean undoes. A click hands the same
 * ReinforceData to Clicked listeners; EmbassyClassListContent relays it to its own Clicked event.
 * The isWonder flag changes the units label to the troop headcount text and is passed to the
 * template through IsWonderDefenderList.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

/// <summary>
/// One row for a reinforcing group, showing its player, survivor count and power; it updates or
/// removes itself on defence changes.
/// </summary>
public class EmbassyClassListItem : DynamicControl
{
	#region Data Properties

	private readonly EZData.Property<string> _privateNameTextProperty = new EZData.Property<string>();

	public EZData.Property<string> NameTextProperty
	{
		get { return _privateNameTextProperty; }
	}

	public string NameText
	{
		get { return NameTextProperty.GetValue(); }
		set { NameTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateNameValueProperty = new EZData.Property<string>();

	public EZData.Property<string> NameValueProperty
	{
		get { return _privateNameValueProperty; }
	}

	public string NameValue
	{
		get { return NameValueProperty.GetValue(); }
		set { NameValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();

	public EZData.Property<Texture2D> AvatarProperty
	{
		get { return _privateAvatarProperty; }
	}

	public Texture2D Avatar
	{
		get { return AvatarProperty.GetValue(); }
		set { AvatarProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateUnitsTextProperty = new EZData.Property<string>();

	public EZData.Property<string> UnitsTextProperty
	{
		get { return _privateUnitsTextProperty; }
	}

	public string UnitsText
	{
		get { return UnitsTextProperty.GetValue(); }
		set { UnitsTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateUnitsValueProperty = new EZData.Property<string>();

	public EZData.Property<string> UnitsValueProperty
	{
		get { return _privateUnitsValueProperty; }
	}

	public string UnitsValue
	{
		get { return UnitsValueProperty.GetValue(); }
		set { UnitsValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateMightTextProperty = new EZData.Property<string>();

	public EZData.Property<string> MightTextProperty
	{
		get { return _privateMightTextProperty; }
	}

	public string MightText
	{
		get { return MightTextProperty.GetValue(); }
		set { MightTextProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<string> _privateMightValueProperty = new EZData.Property<string>();

	public EZData.Property<string> MightValueProperty
	{
		get { return _privateMightValueProperty; }
	}

	public string MightValue
	{
		get { return MightValueProperty.GetValue(); }
		set { MightValueProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}
	
	private readonly EZData.Property<bool> _privateIsWonderDefenderListProperty = new EZData.Property<bool>();
	
	public EZData.Property<bool> IsWonderDefenderListProperty
	{
		get { return _privateIsWonderDefenderListProperty; }
	}
	
	public bool IsWonderDefenderList
	{
		get { return IsWonderDefenderListProperty.GetValue(); }
		set { IsWonderDefenderListProperty.SetValue(value); }
	}
	#endregion

	/// <summary>
	/// The group this row shows. Its Key is matched against change events, and its User gives name,
	/// photo and power. CreateControls and UpdateValues read User without a null check, so it has
	/// to be set.
	/// </summary>
	private readonly ReinforceData _data;
	private bool _isWonder;

	public event ParameterHandler<ReinforceData> Clicked;

	public EmbassyClassListItem(ReinforceData defence, bool isWonder = false)
		: base("BuildingsPanel/Embassy/EmbassyListItem")
	{
		_data = defence;
		_isWonder = isWonder;
	}

	/// <summary>
	/// Raises Clicked with the stored group, so listeners get the row's data without looking it up.
	/// </summary>
	public void Click()
	{
		if (Clicked != null)
			Clicked(_data);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Set before the other labels so the template knows which variant it is showing.
		IsWonderDefenderList = _isWonder;
		NameText = Language.Embassy_Dialog.Player;
		UnitsText = _isWonder ? Language.PlaceOfPower_Title_Dialog.TotalTroopsHeadcount : Language.Embassy_Dialog.Warriors;
		MightText = Language.Embassy_Dialog.Power;

		// Get avatar
		string avatar = _data.User.Photo;

		// A player with no photo gets the default avatar resource.
		if (string.IsNullOrEmpty(avatar))
			avatar = "GUI/Avatars/avatar_0";

		// Any path containing "http" is fetched as a Facebook avatar straight into the property;
		// anything else is loaded from Resources.
		if (avatar.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(avatar, AvatarProperty);
		}
		else
		{
			Avatar = Resources.Load<Texture2D>(avatar);
		}

		UpdateValues();

		// Must stay paired with the unsubscribe in Clean, or rows that were removed would keep
		// receiving events.
		Core.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}

	/// <summary>
	/// PressStart and PressEnd only switch the bound ClickEffectEnable flag on and off; neither
	/// raises Clicked.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
	}

	/// <summary>
	/// Responds only to changes in this panel's city that include this row's key; a removal cleans
	/// the row itself.
	/// </summary>
	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		// Returns early when the row has no Data at the moment an event arrives, since CityId is
		// read from it next.
		if (Data == null)
			return;

		if (cityId != Data.CityId)
			return;
		// Each event lists the keys that changed, so rows for other groups in the same city ignore
		// it.
		if (!list.Contains(_data.Key))
			return;

		if (type == UpdateTypes.Update)
			UpdateValues();

		// Clean also unsubscribes this handler, so a removed row gets no further events.
		if (type == UpdateTypes.Remove)
			Clean();
	}

	/// <summary>
	/// Reads from the stored object rather than fetching the group again, so an Update shows new
	/// figures only if that same object was changed in place.
	/// </summary>
	private void UpdateValues()
	{
		NameValue = DataHelper.GetUserName(_data.User);
		UnitsValue = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount);
		MightValue = Helper.FormatNumberWithSeparator(_data.User.PowerTotal);
	}
}
