/*
 * Row for one reinforcement stationed in the city, built from a ReinforceData kept for the row's
 * lifetime. CreateControls fills the location name, avatar, coordinates and unit count, and
 * subscribes to ReinforceChanged. An Update for its key refreshes the count, and a Remove cleans
 * the following sibling and then the row itself. Clean undoes the subscription. Unlike march rows
 * it does not derive from MarchControl, so it manages this event itself.
 */
using UnityEngine;

public class CommandCenterGarrisonReinforceItem : DynamicControl
{
	public ParameterHandler<Data.ReinforceData> Clicked;

	/// <summary>
	/// Read again on each Update event, so the count follows changes made to this object.
	/// </summary>
	private readonly Data.ReinforceData _data;

	private readonly EZData.Property<string> _privateLocationNameProperty =
		new EZData.Property<string>();

	private readonly EZData.Property<int> _privatePositionXProperty =
		new EZData.Property<int>();

	private readonly EZData.Property<int> _privatePositionYProperty =
		new EZData.Property<int>();

	private readonly EZData.Property<string> _privateUnitCountProperty =
		new EZData.Property<string>();

	private readonly EZData.Property<bool> _privateClickEffectEnableProperty =
		new EZData.Property<bool>();

	private readonly EZData.Property<Texture2D> _privateAvatarImageProperty =
		new EZData.Property<Texture2D>();

	private readonly EZData.Property<string> _privateCoordsLabelProperty =
		new EZData.Property<string>();

	public CommandCenterGarrisonReinforceItem(Data.ReinforceData data)
		: base("BuildingsPanel/CommandCenter/Garrisons/ReinforceItem")
	{
		_data = data;
	}

	public EZData.Property<string> LocationNameProperty
	{
		get
		{
			return _privateLocationNameProperty;
		}
	}

	public string LocationName
	{
		get
		{
			return LocationNameProperty.GetValue();
		}
		set
		{
			LocationNameProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionXProperty
	{
		get
		{
			return _privatePositionXProperty;
		}
	}

	public int PositionX
	{
		get
		{
			return PositionXProperty.GetValue();
		}
		set
		{
			PositionXProperty.SetValue(value);
		}
	}

	public EZData.Property<int> PositionYProperty
	{
		get
		{
			return _privatePositionYProperty;
		}
	}

	public int PositionY
	{
		get
		{
			return PositionYProperty.GetValue();
		}
		set
		{
			PositionYProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UnitCountProperty
	{
		get
		{
			return _privateUnitCountProperty;
		}
	}

	public string UnitCount
	{
		get
		{
			return UnitCountProperty.GetValue();
		}
		set
		{
			UnitCountProperty.SetValue(value);
		}
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get
		{
			return _privateClickEffectEnableProperty;
		}
	}

	public bool ClickEffectEnable
	{
		get
		{
			return ClickEffectEnableProperty.GetValue();
		}
		set
		{
			ClickEffectEnableProperty.SetValue(value);
		}
	}

	public EZData.Property<Texture2D> AvatarImageProperty
	{
		get
		{
			return _privateAvatarImageProperty;
		}
	}

	public Texture2D AvatarImage
	{
		get
		{
			return AvatarImageProperty.GetValue();
		}
		set
		{
			AvatarImageProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CoordsLabelProperty
	{
		get
		{
			return _privateCoordsLabelProperty;
		}
	}

	public string CoordsLabel
	{
		get
		{
			return CoordsLabelProperty.GetValue();
		}
		set
		{
			CoordsLabelProperty.SetValue(value);
		}
	}

	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}

	public void DetailsClick()
	{
		if (Clicked != null)
		{
			Clicked(_data);
		}
	}

	public void LocationClick()
	{
		// Navigates to the map point of the reinforce's user location.
		Core.Game.KingdomManager.NavigateToLocation(_data.User.Location.Point, true);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Subscribed here and removed in Clean, so every created row has to be cleaned eventually.
		Core.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;

		Data.LocationData location = _data.User.Location;

		if (location.IsWonder)
		{
			// Wonders use a fixed entry of the location-name table, and the small icon of the
			// wonder of the location's kingdom instead of a player avatar.
			LocationName = Language.Locations.Name[10].Value;

			DictionaryInfo.Wonder wonderInfo = DataHelper.GetWonderByKingdom(location.KingdomId);
			SetImage(AvatarImageProperty, wonderInfo.EmailIconSmall);
		}
		else
		{
			LocationName = location.Name;

			string photoUrl = _data.User.Photo;
			// A null or empty photo falls back to the default avatar resource.
			if (string.IsNullOrEmpty(photoUrl))
			{
				photoUrl = "GUI/Avatars/avatar_0";
			}

			SetImageFromResource(AvatarImageProperty, photoUrl, false, true);
		}

		PositionX = location.Point.X;
		PositionY = location.Point.Y;
		CoordsLabel = Language.Bookmarks_Dialog.Coordinates;
		UnitCount = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount, 0, ",");
	}

	public override void Clean()
	{
		base.Clean();

		Core.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, System.Collections.Generic.List<int> list)
	{
		// Events for other cities or for other reinforcements are ignored; one event can carry
		// several keys.
		if (cityId != Data.CityId)
		{
			return;
		}

		if (!list.Contains(_data.Key))
		{
			return;
		}

		// Update and Remove are separate checks. Add is ignored, since the garrison list creates
		// new rows.
		if (type == UpdateTypes.Update)
		{
			UnitCount = Helper.FormatNumberWithSeparator(_data.SurvivedUnitCount, 0, ",");
		}

		if (type == UpdateTypes.Remove)
		{
			// The garrison list adds a spacer right after each reinforce row, so NextSibling is
			// that spacer. It is cleaned first, then the row itself.
			NextSibling.Clean();
			Clean();
		}
	}
}
