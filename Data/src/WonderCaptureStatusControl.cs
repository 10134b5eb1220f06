/*
 * Shows who holds a place-of-power location and lets the player look at the holder. When nobody
 * holds it (no user, or a user id not above zero), only an introductory text is shown. Otherwise
 * CreateControls fills bindable properties with the holder's name, alliance, kingdom, coordinates,
 * background flag, crest and avatar. The click handlers act on the same holder, read fresh through
 * UserInLocation each time. The info and alliance buttons subscribe a handler to a manager event
 * and then send a request, and each handler unsubscribes itself before opening the matching panel.
 */
using System;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using EZData;
using static Language;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Server;
using UnityEngine;


public class WonderCaptureStatusControl : DynamicControl
{
	/// <summary>
	/// Backing stores for the bound properties below. Each public pair exposes the Property object
	/// for binding and a plain accessor that reads or writes through it.
	/// </summary>
	private readonly Property<string> _privateInfoProperty = new Property<string>();

	private readonly Property<bool> _privateInfoVisibleProperty = new Property<bool>();

	private readonly Property<string> _privateKingNameProperty = new Property<string>();

	private readonly Property<string> _privateAllianceProperty = new Property<string>();

	private readonly Property<string> _privateKingdomProperty = new Property<string>();

	private readonly Property<int> _privatePositionXProperty = new Property<int>();

	private readonly Property<int> _privatePositionYProperty = new Property<int>();

	private readonly Property<Texture2D> _privateIconTextureProperty = new Property<Texture2D>();

	private readonly Property<Texture2D> _privateFormTextureProperty = new Property<Texture2D>();

	private readonly Property<bool> _privateAvatarBgEnemyProperty = new Property<bool>();

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public WonderCaptureStatusControl() : base("World/Wonder/WonderCaptureStatusBlock")
	{
	}

	public Property<string> InfoProperty => _privateInfoProperty;

	public string Info
	{
		get => InfoProperty.GetValue();
		set => InfoProperty.SetValue(value);
	}

	public Property<bool> InfoVisibleProperty => _privateInfoVisibleProperty;

	public bool InfoVisible
	{
		get => InfoVisibleProperty.GetValue();
		set => InfoVisibleProperty.SetValue(value);
	}

	public Property<string> KingNameProperty => _privateKingNameProperty;

	public string KingName
	{
		get => KingNameProperty.GetValue();
		set => KingNameProperty.SetValue(value);
	}

	public Property<string> AllianceProperty => _privateAllianceProperty;

	public string Alliance
	{
		get => AllianceProperty.GetValue();
		set => AllianceProperty.SetValue(value);
	}

	public Property<string> KingdomProperty => _privateKingdomProperty;

	public string Kingdom
	{
		get => KingdomProperty.GetValue();
		set => KingdomProperty.SetValue(value);
	}

	public Property<int> PositionXProperty => _privatePositionXProperty;

	public int PositionX
	{
		get => PositionXProperty.GetValue();
		set => PositionXProperty.SetValue(value);
	}

	public Property<int> PositionYProperty => _privatePositionYProperty;

	public int PositionY
	{
		get => PositionYProperty.GetValue();
		set => PositionYProperty.SetValue(value);
	}

	public Property<Texture2D> IconTextureProperty => _privateIconTextureProperty;

	public Texture2D IconTexture
	{
		get => IconTextureProperty.GetValue();
		set => IconTextureProperty.SetValue(value);
	}

	public Property<Texture2D> FormTextureProperty => _privateFormTextureProperty;

	public Texture2D FormTexture
	{
		get => FormTextureProperty.GetValue();
		set => FormTextureProperty.SetValue(value);
	}

	public Property<bool> AvatarBgEnemyProperty => _privateAvatarBgEnemyProperty;

	public bool AvatarBgEnemy
	{
		get => AvatarBgEnemyProperty.GetValue();
		set => AvatarBgEnemyProperty.SetValue(value);
	}

	public Property<Texture2D> ImageProperty => _privateImageProperty;

	public Texture2D Image
	{
		get => ImageProperty.GetValue();
		set => ImageProperty.SetValue(value);
	}

	public void InfoBtnClick()
	{
		// The handler is subscribed before the request is sent, so a reply raised during the call
		// is still caught. StatisticReceived removes the subscription after the first delivery.
		Core.Game.EnemyManager.StatisticReceived += StatisticReceived;
		Core.Game.EnemyManager.RequestStatistic(UserInLocation.Id);
	}

	public void CityClick()
	{
		// Moves the map view to the holder's point. The point's X and Y are the map coordinates,
		// and its Z is used below as the kingdom id.
		Core.Game.KingdomManager.NavigateToLocation(
			UserInLocation.Location.Point, true);
	}

	public void AllianceClick()
	{
		// Ignored while a server command is pending or a panel is opening, so repeated taps cannot
		// stack handlers or open duplicate panels, and when the holder has no alliance to show.
		if (BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening || UserInLocation.Alliance == null)
		{
			return;
		}

		// This subscription lasts for one reply only, because EnemyAllianceInfoHandler removes it
		// before opening the panel.
		Core.Server.Alliance.AllianceInfo += EnemyAllianceInfoHandler;
		Core.Game.AllianceManager.GetAllianceInfo(UserInLocation.Alliance.Id);
	}

	public override Point PreferableSize => new Point(570, 310);

	protected override void CreateControls()
	{
		base.CreateControls();

		// Info is set in both states but is shown only when the location is not captured. The
		// early return leaves every holder field at its default.
		Info = Locations_Dialog.OhJarlGodsFavorYouByRevealingPlaceOfPower;
		InfoVisible = !IsCaptured;
		if (!IsCaptured)
		{
			return;
		}

		KingName = DataHelper.GetUserName(UserInLocation);
		// For tag "ABC" and name "Raiders" this gives "[ABC] Raiders". The field is empty when the
		// holder has no alliance.
		Alliance = UserInLocation.Alliance != null
			? "[" + UserInLocation.Alliance.Tag + "] " + UserInLocation.Alliance.Name
			: string.Empty;
		// The kingdom name is looked up by the point's Z. It falls back to the location's own name
		// when Z is not a known kingdom id.
		Kingdom = Core.Game.KingdomManager.KingdomsById.ContainsKey(UserInLocation.Location.Point.Z)
			? Core.Game.KingdomManager.KingdomsById[UserInLocation.Location.Point.Z].Name
			: UserInLocation.Location.Name;

		PositionX = UserInLocation.Location.Point.X;
		PositionY = UserInLocation.Location.Point.Y;
		// False only when the viewer and the holder both have alliances with equal ids. No
		// alliance on either side, or different ids, gives true.
		AvatarBgEnemy = Data.User.Alliance == null || UserInLocation.Alliance == null
			|| UserInLocation.Alliance.Id != Data.User.Alliance.Id;

		// LoadArms dereferences the alliance, so it runs only when one exists. Without it the
		// crest textures stay unset.
		if (UserInLocation.Alliance != null)
		{
			LoadArms();
		}
		LoadAvatar();
	}

	private void LoadAvatar()
	{
		// Photo picks the source. An empty string gives the default avatar resource. Text
		// containing "http" anywhere is fetched by Helper straight into ImageProperty. Anything
		// else is treated as a Resources path.
		if (UserInLocation.Photo == string.Empty)
		{
			Image = Resources.Load<Texture2D>("GUI/Avatars/avatar_0");
		}
		else if (UserInLocation.Photo.IndexOf("http", System.StringComparison.Ordinal) >= 0)
		{
			Helper.GetUserFBAvatar(UserInLocation.Photo, ImageProperty);
		}
		else
		{
			Image = Resources.Load<Texture2D>(UserInLocation.Photo);
		}
	}

	private void LoadArms()
	{
		// Gerb holds four semicolon-separated fields: icon, form, color and icon color. Any other
		// field count, or any empty field, leaves the crest unset. For example, "3;1;0;2" gives
		// icon 3, form 1, color 0.
		var array = UserInLocation.Alliance.Gerb.Split(';');
		if (array.Length != 4)
		{
			return;
		}

		var icon = array[0];
		var form = array[1];
		var color = array[2];
		var iconColor = array[3];
		if (icon.Length <= 0 || form.Length <= 0 || color.Length <= 0 || iconColor.Length <= 0)
		{
			return;
		}

		// Stored indices are shifted by one to key the dictionaries, so icon "3" reads
		// AllianceCrestsIcons[4]. Convert.ToInt32 throws on a non-numeric field.
		var asset = Core.Game.Dictionary.AllianceCrestsIcons[Convert.ToInt32(icon) + 1].AssetId;
		SetImage(IconTextureProperty, asset);

		var allianceCrestsColor = Core.Game.Dictionary.AllianceCrestsColors[Convert.ToInt32(color) + 1];
		// The form texture comes from the form list nested in the chosen color entry. Color "0"
		// with form "1" reads AllianceCrestsColors[1].Forms[2].
		var form2 = allianceCrestsColor.Forms[Convert.ToInt32(form) + 1].AssetId;
		SetImage(FormTextureProperty, form2);
	}

	private void StatisticReceived(UserStatistic v)
	{
		// Unsubscribing first means later statistics replies do not reopen the panel. The panel
		// receives the data under the key "user".
		Core.Game.EnemyManager.StatisticReceived -= StatisticReceived;
		var panelData = new PanelData();
		panelData.Set("user", v);
		PanelManager.Instance.OpenPanel(typeof(EnemyPlayerPanel), panelData);
	}

	private void EnemyAllianceInfoHandler(AllianceData aInfo)
	{
		// Same one-shot pattern as StatisticReceived. The panel reads the alliance under the key
		// "alliance".
		Core.Server.Alliance.AllianceInfo -= EnemyAllianceInfoHandler;

		var panelData = new PanelData();
		panelData.Set("alliance", aInfo);
		PanelManager.Instance.OpenPanel(typeof(EnemyAlliancePanel), panelData);
		SoundManager.Instance.PlaySoundByName("alliance");
	}


	/// <summary>
	/// A holder with id 0 or less counts as no holder.
	/// </summary>
	private bool IsCaptured => UserInLocation != null && UserInLocation.Id > 0;

	/// <summary>
	/// Re-read on every access, so each click acts on the location's current user.
	/// </summary>
	private UserData UserInLocation => Data.WorldLocation.Data.User;
}
