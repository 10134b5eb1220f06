/*
 * Builds the bottom summary block of the resource-help dialog for one alliance member. The
 * constructor stores the member. CreateControls then fills the bound values from localized text,
 * the current city's market bonuses, a support-march time calculation and the member's photo. Each
 * value is a pair: an EZData.Property exposed for binding and a plain property that reads and
 * writes through GetValue/SetValue. The Selected, Tax and Total texts start at "0", and
 * SendResourcesPanel overwrites them as amounts are chosen. A send click raises OnSendClick for
 * its subscribers and then plays a sound.
 */
using UnityEngine;
using System;
using Braredex.Vikings.Server.API;

public class SendResourceBlock : DynamicControl
{
	/// <summary>
	/// Target of the help, read only by CreateControls for the name, the march time and the avatar,
	/// so it must be set, with a User, before controls are created.
	/// </summary>
	private Data.AllianceMemberData _allianceMemberData;

	/// <summary>
	/// Backing store for a bound text; every Property/plain-property pair below follows this
	/// pattern and holds no other logic.
	/// </summary>
	private readonly EZData.Property<string> _privateTitleTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privatePlayerNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTimeTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTimeTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBottomTitle1Property = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBottomTitle2Property = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateBottomTitle3Property = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateSelectedProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTaxProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateTotalProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateButtonLabelProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateHintProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateMaximumTitleProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateMaximumProperty = new EZData.Property<string>();
	/// <summary>
	/// Set by AddAvatar, either directly from Resources or by handing this property object to
	/// Helper.GetUserFBAvatar, which then receives the property rather than a texture.
	/// </summary>
	private readonly EZData.Property<UnityEngine.Texture2D> _privateAvatarProperty = new EZData.Property<UnityEngine.Texture2D>();


	/// <summary>
	/// The string passed to the base constructor is the layout path this control is built from.
	/// </summary>
	public SendResourceBlock(Data.AllianceMemberData allianceMember): base("BuildingsPanel/Market/SendResourceBlock")
	{
		this._allianceMemberData = allianceMember;
	}

	/// <summary>
	/// Raised from OnSendClickHandler; SendResourcesPanel subscribes to it to collect and send the
	/// chosen amounts.
	/// </summary>
	public event EmptyHandler OnSendClick;

	public EZData.Property<string> TitleTextProperty
	{
		get
		{
			return this._privateTitleTextProperty;
		}
	}

	public string TitleText
	{
		get
		{
			return this.TitleTextProperty.GetValue();
		}
		set
		{
			this.TitleTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PlayerNameProperty
	{
		get
		{
			return this._privatePlayerNameProperty;
		}
	}

	public string PlayerName
	{
		get
		{
			return this.PlayerNameProperty.GetValue();
		}
		set
		{
			this.PlayerNameProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTitleProperty
	{
		get
		{
			return this._privateTimeTitleProperty;
		}
	}

	public string TimeTitle
	{
		get
		{
			return this.TimeTitleProperty.GetValue();
		}
		set
		{
			this.TimeTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TimeTextProperty
	{
		get
		{
			return this._privateTimeTextProperty;
		}
	}

	public string TimeText
	{
		get
		{
			return this.TimeTextProperty.GetValue();
		}
		set
		{
			this.TimeTextProperty.SetValue(value);
		}
	}

	public EZData.Property<string> BottomTitle1Property
	{
		get
		{
			return this._privateBottomTitle1Property;
		}
	}

	public string BottomTitle1
	{
		get
		{
			return this.BottomTitle1Property.GetValue();
		}
		set
		{
			this.BottomTitle1Property.SetValue(value);
		}
	}

	public EZData.Property<string> BottomTitle2Property
	{
		get
		{
			return this._privateBottomTitle2Property;
		}
	}

	public string BottomTitle2
	{
		get
		{
			return this.BottomTitle2Property.GetValue();
		}
		set
		{
			this.BottomTitle2Property.SetValue(value);
		}
	}

	public EZData.Property<string> BottomTitle3Property
	{
		get
		{
			return this._privateBottomTitle3Property;
		}
	}

	public string BottomTitle3
	{
		get
		{
			return this.BottomTitle3Property.GetValue();
		}
		set
		{
			this.BottomTitle3Property.SetValue(value);
		}
	}

	public EZData.Property<string> SelectedProperty
	{
		get
		{
			return this._privateSelectedProperty;
		}
	}

	public string Selected
	{
		get
		{
			return this.SelectedProperty.GetValue();
		}
		set
		{
			this.SelectedProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TaxProperty
	{
		get
		{
			return this._privateTaxProperty;
		}
	}

	public string Tax
	{
		get
		{
			return this.TaxProperty.GetValue();
		}
		set
		{
			this.TaxProperty.SetValue(value);
		}
	}

	public EZData.Property<string> TotalProperty
	{
		get
		{
			return this._privateTotalProperty;
		}
	}

	public string Total
	{
		get
		{
			return this.TotalProperty.GetValue();
		}
		set
		{
			this.TotalProperty.SetValue(value);
		}
	}

	public EZData.Property<string> ButtonLabelProperty
	{
		get
		{
			return this._privateButtonLabelProperty;
		}
	}

	public string ButtonLabel
	{
		get
		{
			return this.ButtonLabelProperty.GetValue();
		}
		set
		{
			this.ButtonLabelProperty.SetValue(value);
		}
	}

	public EZData.Property<string> HintProperty
	{
		get
		{
			return this._privateHintProperty;
		}
	}

	public string Hint
	{
		get
		{
			return this.HintProperty.GetValue();
		}
		set
		{
			this.HintProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MaximumTitleProperty
	{
		get
		{
			return this._privateMaximumTitleProperty;
		}
	}

	public string MaximumTitle
	{
		get
		{
			return this.MaximumTitleProperty.GetValue();
		}
		set
		{
			this.MaximumTitleProperty.SetValue(value);
		}
	}

	public EZData.Property<string> MaximumProperty
	{
		get
		{
			return this._privateMaximumProperty;
		}
	}

	public string Maximum
	{
		get
		{
			return this.MaximumProperty.GetValue();
		}
		set
		{
			this.MaximumProperty.SetValue(value);
		}
	}

	public EZData.Property<UnityEngine.Texture2D> AvatarProperty
	{
		get
		{
			return this._privateAvatarProperty;
		}
	}

	public UnityEngine.Texture2D Avatar
	{
		get
		{
			return this.AvatarProperty.GetValue();
		}
		set
		{
			this.AvatarProperty.SetValue(value);
		}
	}

	/// <summary>
	/// Every value is computed once here, including the market bonuses and the march time; nothing
	/// in this class refreshes them later.
	/// </summary>
	protected override void CreateControls()
	{
		this.TitleText = Language.Market_Dialog.HelpClanParticipants;
		this.Description = Language.Market_Dialog.YouSendResourcesToPlayer;
		this.PlayerName = DataHelper.GetUserName(this._allianceMemberData.User);
		this.TimeTitle = Language.Market_Dialog.MarchTime;
		this.BottomTitle1 = Language.Market_Dialog.TotalSelected;
		// The Tax30 format receives the summed DecreaseOfMarketFee bonus of the current city's
		// market; SendResourcesPanel divides the same sum by 100 to get the rate it applies.
		this.BottomTitle2 = string.Format(Language.Market_Dialog.Tax30, DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.DecreaseOfMarketFee, Core.Game.User.CurrentCity.Id));
		this.BottomTitle3 = Language.Market_Dialog.ToSend;
		this.ButtonLabel = Language.Common.Send;
		this.MaximumTitle = Language.Common.Max;
		this.Hint = Language.Market_Dialog.ImproveMarketToSendMoreResources;
		// The cast to int drops any fraction of the bonus sum, e.g. 1500.9 shows as 1500, matching
		// the truncated cap used by the panel and by each resource row.
		this.Maximum = Helper.ConvertIntNumberToString((int)DataHelper.GetBuildingBonusSum(DictionaryInfo.BuildingType.Market, DictionaryInfo.BuildingBonusType.MaxSizeOfResourcesHelp, Core.Game.User.CurrentCity.Id));
		var speed = Core.Game.Dictionary.Commons[Braredex.Vikings.Server.API.Dictionary.CommonConstants.MarchSpeedSupport].Value;
		// The march time runs from the current city to the member's location point at the support
		// speed from the common constants, with the city's hero and the member's location type;
		// the result in seconds is formatted as text.
		this.TimeText = Helper.SecondsToString(DataHelper.CalculateMarchTime(Core.Game.User.CurrentCityId, _allianceMemberData.User.Location.Point, speed, MarchType.Support, Core.Game.User.CurrentCity.Hero, _allianceMemberData.User.Location.Type, false, false));
		// Placeholder totals until the first row reports an amount to the panel.
		this.Selected = "0";
		this.Tax = "0";
		this.Total = "0";
		// Uses the member's photo, which may be empty; AddAvatar falls back to a built-in image in
		// that case.
		this.AddAvatar(_allianceMemberData.User.Photo);
	}

	/// <summary>
	/// Subscribers run before the sound, so the sound still plays when the panel's handler closes
	/// all panels or opens an alert.
	/// </summary>
	public void OnSendClickHandler()
	{
		if (OnSendClick != null)
		{
			OnSendClick();
		}

		SoundManager.Instance.PlaySoundByName("send_resources");
	}

	/// <summary>
	/// Resolves the avatar source: null or empty becomes the built-in "GUI/Avatars/avatar_0"
	/// resource path; any string containing "http" anywhere is fetched remotely, and anything else
	/// is loaded from Resources.
	/// </summary>
	protected void AddAvatar(string url)
	{
		if(string.IsNullOrEmpty(url))
		{
			url = "GUI/Avatars/avatar_0";
		}
		
		// The match is anywhere in the string, so both http and https addresses take the remote
		// path.
		if(url.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(url, AvatarProperty);
		}
		else
		{
			// Resources.Load returns null when no asset exists at the path, which leaves Avatar
			// empty.
			this.Avatar = Resources.Load<Texture2D>(url);
		}
	}
}
