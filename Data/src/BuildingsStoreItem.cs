/*
 * Represents one store entry for a building type, exposing bindable EZData properties for name,
 * description, image, warning and lock markers, click effect and tutorial target. SetBuilding
 * fills these from the dictionary entry, the language tables and an upgrade-problem check. Click
 * opens the building panel for the stored entry using the city and placement ids from Data.
 * PressStart and PressEnd toggle the click effect. When the item goes back to the pool, it is
 * reset with a null building.
 */
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;


public class BuildingsStoreItem : DynamicControl
{
	#region Fields

	/// <summary>
	/// Each backing property has a public pair: the Property object for binding, and a plain
	/// wrapper that gets or sets its value.
	/// </summary>
	private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateWarningVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<Texture2D> _privateBuildingImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<bool> _privateLockVisibleProperty = new EZData.Property<bool>();
	private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();
	private readonly EZData.Property<GameObject> _privateTutorialRectGameObjectProperty = new EZData.Property<GameObject>();

	/// <summary>
	/// Set by SetBuilding and read by Click. It is null after pooling.
	/// </summary>
	public DictionaryInfo.Building Building;

	#endregion Fields

	#region Constructors

	public BuildingsStoreItem() : base("BuildingsStorePanel/BuildingsStoreItem")
	{
	}

	#endregion Constructors

	#region

	public EZData.Property<string> NameProperty
	{
		get { return _privateNameProperty; }
	}

	public string Name
	{
		get { return NameProperty.GetValue(); }
		set { NameProperty.SetValue(value); }
	}

	public EZData.Property<string> DescriptionProperty
	{
		get { return _privateDescriptionProperty; }
	}

	public string Description
	{
		get { return DescriptionProperty.GetValue(); }
		set { DescriptionProperty.SetValue(value); }
	}

	public EZData.Property<bool> WarningVisibleProperty
	{
		get { return _privateWarningVisibleProperty; }
	}

	public bool WarningVisible
	{
		get { return WarningVisibleProperty.GetValue(); }
		set { WarningVisibleProperty.SetValue(value); }
	}

	public EZData.Property<Texture2D> BuildingImageProperty
	{
		get { return _privateBuildingImageProperty; }
	}

	public Texture2D BuildingImage
	{
		get { return BuildingImageProperty.GetValue(); }
		set { BuildingImageProperty.SetValue(value); }
	}

	public EZData.Property<bool> LockVisibleProperty
	{
		get { return _privateLockVisibleProperty; }
	}

	public bool LockVisible
	{
		get { return LockVisibleProperty.GetValue(); }
		set { LockVisibleProperty.SetValue(value); }
	}

	public EZData.Property<bool> ClickEffectEnableProperty
	{
		get { return _privateClickEffectEnableProperty; }
	}

	public bool ClickEffectEnable
	{
		get { return ClickEffectEnableProperty.GetValue(); }
		set { ClickEffectEnableProperty.SetValue(value); }
	}

	public EZData.Property<GameObject> TutorialRectGameObjectProperty
	{
		get { return _privateTutorialRectGameObjectProperty; }
	}

	public GameObject TutorialRectGameObject
	{
		get { return TutorialRectGameObjectProperty.GetValue(); }
		set { TutorialRectGameObjectProperty.SetValue(value); }
	}

	#endregion

	#region Properties

	#endregion Properties

	#region Methods

	/// <summary>
	/// Uses the current Building, so SetBuilding must have been called with a non-null entry
	/// beforehand.
	/// </summary>
	public void Click()
	{
		PanelManager.OpenBuildingPanel(Data.CityId, Data.PlacementId, Building, -1);
	}


	/// <summary>
	/// PressStart and PressEnd switch ClickEffectEnable on and off for the length of a press.
	/// </summary>
	public void PressStart()
	{
		ClickEffectEnable = true;
	}

	public void PressEnd()
	{
		ClickEffectEnable = false;
	}




	/// <summary>
	/// Fixed size of 768 by 157, whatever the content.
	/// </summary>
	public override Point PreferableSize
	{
		get { return new Point(768, 157);}
	}


	public void SetBuilding(DictionaryInfo.Building building)
	{
		Building = building;
		// A null entry only clears the image and returns. Name, description, warning and lock keep
		// their last values.
		if (Building == null)
		{
			SetImage(BuildingImageProperty, null);
			return;
		}
		// Name and short description are looked up in the language tables by the building's Id.
		Name = (Language.Buildings.Name)[Building.Id];
		Description = (Language.Buildings.Description_short)[Building.Id];
		// Any listed requirement turns on both the warning and the lock. A null result or an empty
		// list turns both off.
		var con = DataHelper.GetUpgradeProblems(Data.CityId, 1, Building);
		var visible = (con != null && con.Requirements.Count > 0);
		WarningVisible = visible;
		LockVisible = visible;
		SetImage(BuildingImageProperty, Building.StoreIcon);
	}

	/// <summary>
	/// Clears the building so a pooled item keeps no reference or image from its last use.
	/// </summary>
	public override void Pooled()
	{
		base.Pooled();
		SetBuilding(null);
	}

	#endregion Methods
}
