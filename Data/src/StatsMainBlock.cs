/*
 * Fills the stats block for a player taken from the panel data under "user". It supplies names,
 * power, VIP state, coordinates, kingdom, alliance crest and avatar through EZData properties that
 * the "EnemyPlayerPanel/StatsMainBlock2" layout can bind to. Layout positions switch between two
 * sets depending on whether the player has an alliance. CreateControls shows the flag object
 * renderer and Clean hides it. The click handlers navigate to the player's city or open the
 * alliance panel.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class StatsMainBlock : DynamicControl
{
	private const int IconInitialX = -288;
	private const int IconShiftX = -128;
	private const int LabelsInitialY = -7;
	private const int LabelsShiftY = 31;

	/// <summary>
	/// Each field below is a readonly EZData property object. The matching public pair further down
	/// exposes the object itself and a plain value accessor that reads or writes through GetValue
	/// and SetValue.
	/// </summary>
	private readonly EZData.Property<string> _privateCityCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAllianceCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privatePowerCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateVipCaptionProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateCityProperty = new EZData.Property<string>();

	private readonly EZData.Property<string> _privateAllianceProperty = new EZData.Property<string>();

	private readonly EZData.Property<int> _privatePowerProperty = new EZData.Property<int>();

	private readonly EZData.Property<string> _privateVipProperty = new EZData.Property<string>();

	private readonly EZData.Property<Vector3> _privatePlayerIconPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privatePowerCaptionPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privatePowerPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privateVipCaptionPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privateVipPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<bool> _privateIsAllianceVisibleProperty = new EZData.Property<bool>();

	private readonly EZData.Property<Texture2D> _privateIconTextureProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<Texture2D> _privateFormTextureProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<int> _privatePositionXProperty = new EZData.Property<int>();

	private readonly EZData.Property<Vector3> _privateContainer1PositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privateContainer2PositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<Vector3> _privatePlayerIconLocalPositionProperty = new EZData.Property<Vector3>();

	private readonly EZData.Property<int> _privatePositionYProperty = new EZData.Property<int>();

	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateKingdomProperty = new EZData.Property<string>();

	/// <summary>
	/// Every property pair in this class follows the same shape: the "...Property" getter returns
	/// the stored property object, and the plain property forwards to it, so setting a value goes
	/// through SetValue rather than a field write.
	/// </summary>
	public EZData.Property<string> CityCaptionProperty
	{
		get
		{
			return this._privateCityCaptionProperty;
		}
	}

	public string CityCaption
	{
		get
		{
			return this.CityCaptionProperty.GetValue();
		}
		set
		{
			this.CityCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllianceCaptionProperty
	{
		get
		{
			return this._privateAllianceCaptionProperty;
		}
	}

	public string AllianceCaption
	{
		get
		{
			return this.AllianceCaptionProperty.GetValue();
		}
		set
		{
			this.AllianceCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> PowerCaptionProperty
	{
		get
		{
			return this._privatePowerCaptionProperty;
		}
	}

	public string PowerCaption
	{
		get
		{
			return this.PowerCaptionProperty.GetValue();
		}
		set
		{
			this.PowerCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> VipCaptionProperty
	{
		get
		{
			return this._privateVipCaptionProperty;
		}
	}

	public string VipCaption
	{
		get
		{
			return this.VipCaptionProperty.GetValue();
		}
		set
		{
			this.VipCaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CityProperty
	{
		get
		{
			return this._privateCityProperty;
		}
	}

	public string City
	{
		get
		{
			return this.CityProperty.GetValue();
		}
		set
		{
			this.CityProperty.SetValue(value);
		}
	}

	public EZData.Property<string> AllianceProperty
	{
		get
		{
			return this._privateAllianceProperty;
		}
	}

	public string Alliance
	{
		get
		{
			return this.AllianceProperty.GetValue();
		}
		set
		{
			this.AllianceProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PowerProperty
	{
		get
		{
			return this._privatePowerProperty;
		}
	}

	public int Power
	{
		get
		{
			return this.PowerProperty.GetValue();
		}
		set
		{
			this.PowerProperty.SetValue(value);
		}
	}

	public EZData.Property<string> VipProperty
	{
		get
		{
			return this._privateVipProperty;
		}
	}

	public string Vip
	{
		get
		{
			return this.VipProperty.GetValue();
		}
		set
		{
			this.VipProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> PlayerIconPositionProperty
	{
		get
		{
			return this._privatePlayerIconPositionProperty;
		}
	}

	public Vector3 PlayerIconPosition
	{
		get
		{
			return this.PlayerIconPositionProperty.GetValue();
		}
		set
		{
			this.PlayerIconPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> PowerCaptionPositionProperty
	{
		get
		{
			return this._privatePowerCaptionPositionProperty;
		}
	}

	public Vector3 PowerCaptionPosition
	{
		get
		{
			return this.PowerCaptionPositionProperty.GetValue();
		}
		set
		{
			this.PowerCaptionPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> PowerPositionProperty
	{
		get
		{
			return this._privatePowerPositionProperty;
		}
	}

	public Vector3 PowerPosition
	{
		get
		{
			return this.PowerPositionProperty.GetValue();
		}
		set
		{
			this.PowerPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> VipCaptionPositionProperty
	{
		get
		{
			return this._privateVipCaptionPositionProperty;
		}
	}

	public Vector3 VipCaptionPosition
	{
		get
		{
			return this.VipCaptionPositionProperty.GetValue();
		}
		set
		{
			this.VipCaptionPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> VipPositionProperty
	{
		get
		{
			return this._privateVipPositionProperty;
		}
	}

	public Vector3 VipPosition
	{
		get
		{
			return this.VipPositionProperty.GetValue();
		}
		set
		{
			this.VipPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> IsAllianceVisibleProperty
	{
		get
		{
			return this._privateIsAllianceVisibleProperty;
		}
	}

	public bool IsAllianceVisible
	{
		get
		{
			return this.IsAllianceVisibleProperty.GetValue();
		}
		set
		{
			this.IsAllianceVisibleProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> IconTextureProperty
	{
		get
		{
			return this._privateIconTextureProperty;
		}
	}

	public Texture2D IconTexture
	{
		get
		{
			return this.IconTextureProperty.GetValue();
		}
		set
		{
			this.IconTextureProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> FormTextureProperty
	{
		get
		{
			return this._privateFormTextureProperty;
		}
	}

	public Texture2D FormTexture
	{
		get
		{
			return this.FormTextureProperty.GetValue();
		}
		set
		{
			this.FormTextureProperty.SetValue(value);
		}
	}

	/// <summary>
	/// PositionX and PositionY receive the map coordinates of the player's location in UpdateInfo.
	/// </summary>
	public EZData.Property<int> PositionXProperty
	{
		get
		{
			return this._privatePositionXProperty;
		}
	}

	public int PositionX
	{
		get
		{
			return this.PositionXProperty.GetValue();
		}
		set
		{
			this.PositionXProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> Container1PositionProperty
	{
		get
		{
			return this._privateContainer1PositionProperty;
		}
	}

	public Vector3 Container1Position
	{
		get
		{
			return this.Container1PositionProperty.GetValue();
		}
		set
		{
			this.Container1PositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> Container2PositionProperty
	{
		get
		{
			return this._privateContainer2PositionProperty;
		}
	}

	public Vector3 Container2Position
	{
		get
		{
			return this.Container2PositionProperty.GetValue();
		}
		set
		{
			this.Container2PositionProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> PlayerIconLocalPositionProperty
	{
		get
		{
			return this._privatePlayerIconLocalPositionProperty;
		}
	}

	public Vector3 PlayerIconLocalPosition
	{
		get
		{
			return this.PlayerIconLocalPositionProperty.GetValue();
		}
		set
		{
			this.PlayerIconLocalPositionProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionYProperty
	{
		get
		{
			return this._privatePositionYProperty;
		}
	}

	public int PositionY
	{
		get
		{
			return this.PositionYProperty.GetValue();
		}
		set
		{
			this.PositionYProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> AvatarProperty
	{
		get
		{
			return this._privateAvatarProperty;
		}
	}

	public Texture2D Avatar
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

	public EZData.Property<string> KingdomProperty
	{
		get
		{
			return this._privateKingdomProperty;
		}
	}

	public string Kingdom
	{
		get
		{
			return this.KingdomProperty.GetValue();
		}
		set
		{
			this.KingdomProperty.SetValue(value);
		}
	}

	public override global::Point PreferableSize
	{
		get
		{
			return new global::Point(740, 448, 0);
		}
	}

	public StatsMainBlock()
		: base("EnemyPlayerPanel/StatsMainBlock2")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// The flag is shown on creation and hidden again in Clean, so both must stay paired.
		GUIObjectRenderer.ShowObject(GUIObjectType.Flag);
		Data.UserData user = this.GetData<Data.UserStatistic>("user").User;
		// An alliance id of 0 means no alliance. The same test is repeated in UpdateInfo, and it
		// picks one of the two layout sets here.
		this.IsAllianceVisible = user.Alliance.Id != 0;
		if (this.IsAllianceVisible)
		{
			this.PlayerIconLocalPosition = new Vector3(94f, -16f, 0f);
			this.Container1Position = new Vector3(-21f, -76f, 0f);
			this.Container2Position = new Vector3(-16f, 46f, 0f);
		}
		else
		{
			this.PlayerIconLocalPosition = new Vector3(0f, -16f, 0f);
			this.Container1Position = new Vector3(-21f, -54f, 0f);
			this.Container2Position = new Vector3(-16f, 30f, 0f);
		}
		// Captions are localized labels and are set once; the matching values come from
		// UpdateInfo.
		this.CityCaption = Language.Information_AboutOtherPlayers_Dialog.City;
		this.AllianceCaption = Language.Information_AboutOtherPlayers_Dialog.Alliance;
		this.PowerCaption = Language.Information_AboutOtherPlayers_Dialog.Power;
		this.VipCaption = Language.Information_AboutOtherPlayers_Dialog.VipStatus;
		this.UpdateInfo();
	}

	public override void Clean()
	{
		base.Clean();
		// Passing None hides whatever object the renderer currently shows, including the flag
		// shown in CreateControls.
		GUIObjectRenderer.Hide(GUIObjectType.None);
	}

	private void UpdateInfo()
	{
		Data.UserStatistic userStatistic = this.GetData<Data.UserStatistic>("user");
		Data.UserData user = userStatistic.User;
		// Without an alliance the field shows the common no-value text instead of a name.
		this.Alliance = (user.Alliance.Id != 0) ? user.Alliance.Name : Language.Common.Noo;
		this.Power = user.PowerTotal;
		this.City = user.Location.Name;
		// A VIP level of 0 or less counts as inactive; any positive level shows as active.
		this.Vip = ((userStatistic.UserVipLevel <= 0) ? Language.Vip_Dialog.Inactive : Language.Vip_Dialog.Active);
		this.PositionX = user.Location.Point.X;
		this.PositionY = user.Location.Point.Y;
		// The kingdom name is looked up by the location's kingdom id in the kingdom manager's
		// table.
		this.Kingdom = Core.Game.KingdomManager.KingdomsById[user.Location.KingdomId].Name;
		this.IsAllianceVisible = user.Alliance.Id != 0;
		// The y values move the power and VIP rows as a pair. With an alliance they sit at -7 and
		// -38, and without one at 24 and -7, so both rows move up by 31 to fill the gap left by
		// the hidden alliance row. The x and z values are kept as they are.
		this.PowerCaptionPosition = new Vector3(this.PowerCaptionPosition.x, this.IsAllianceVisible ? -7f : 24f, this.PowerCaptionPosition.z);
		this.PowerPosition = new Vector3(this.PowerPosition.x, this.IsAllianceVisible ? -7f : 24f, this.PowerPosition.z);
		this.VipCaptionPosition = new Vector3(this.VipCaptionPosition.x, this.IsAllianceVisible ? (-38f) : (-7f), this.VipCaptionPosition.z);
		this.VipPosition = new Vector3(this.VipPosition.x, this.IsAllianceVisible ? (-38f) : (-7f), this.VipPosition.z);
		// The player icon sits at x -128 when an alliance is shown and at x -288 otherwise, and
		// its y and z are kept.
		this.PlayerIconPosition = new Vector3(this.IsAllianceVisible ? (-128f) : (-288f), this.PlayerIconPosition.y, this.PlayerIconPosition.z);
		if (this.IsAllianceVisible)
		{
			// The crest string is split on ';' into icon, form and color indexes plus a fourth
			// part. Any other part count, or any empty part, leaves the crest textures unchanged.
			string[] parts = user.Alliance.Gerb.Split(new char[]
			{
				';'
			});
			if (parts.Length == 4)
			{
				string iconIndex = parts[0];
				string formIndex = parts[1];
				string colorIndex = parts[2];
				string extraPart = parts[3];
				if (iconIndex.Length > 0 && formIndex.Length > 0 && colorIndex.Length > 0 && extraPart.Length > 0)
				{
					// Crest dictionaries are keyed from 1, so each stored index gets +1. For
					// example, "2;0;1;x" loads icon 3, then color 2, and from that color's forms,
					// form 1.
					string iconAssetId = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(iconIndex) + 1].AssetId;
					this.SetImage(this.IconTextureProperty, iconAssetId);
					CrestColor crestColor = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(colorIndex) + 1];
					string formAssetId = crestColor.Forms[Convert.ToInt32(formIndex) + 1].AssetId;
					this.SetImage(this.FormTextureProperty, formAssetId);
				}
			}
		}
		// An empty or missing photo falls back to the built-in avatar_0 resource.
		string photoPath = user.Photo;
		if (string.IsNullOrEmpty(photoPath))
		{
			photoPath = "GUI/Avatars/avatar_0";
		}
		// Paths containing "http" are fetched through Helper.GetUserFBAvatar, which is given the
		// avatar property to fill. Any other path is loaded from Unity Resources.
		if (photoPath.IndexOf("http") >= 0)
		{
			Helper.GetUserFBAvatar(photoPath, this.AvatarProperty, null);
		}
		else
		{
			this.Avatar = Resources.Load<Texture2D>(photoPath);
		}
	}

	public void CityClick()
	{
		// The map is moved to the player's location point.
		Data.UserData user = this.GetData<Data.UserStatistic>("user").User;
		Core.Game.KingdomManager.NavigateToLocation(user.Location.Point, true);
	}

	public void OnAllianceClicl()
	{
		Data.UserData user = this.GetData<Data.UserStatistic>("user").User;
		// Only a player with an alliance id above 0 opens the alliance panel. The id is passed in
		// the panel data under "allianceId".
		if (user.Alliance != null && user.Alliance.Id > 0)
		{
			PanelData props = new PanelData();
			props.Set("allianceId", user.Alliance.Id);
			PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), props, -1f);
			SoundManager.Instance.PlaySoundByName("alliance", "\0");
		}
	}
}
