/*
 * Searches the world for locations of a chosen type and level range and lists them by distance
 * from the player's current city. Choosing a filter only copies it into pending fields and raises
 * a flag; FrameUpdate sends one RequestWorldLocations per flag when no server command is pending,
 * so several changes in a frame become one request. WorldLocationsUpdateEvent either rebuilds the
 * rows or updates them in place. Each row builds its heavy item only while visible in the scroll,
 * and an item's data change asks for a refresh that keeps the existing rows.
 */
using System;
using System.Collections.Generic;
using Sentinel;
using UnityEngine;

public class SentinelContent : DynamicControl 
{
	private Scroll							_scroll;
	private SentinelNavigationInfoBlock     _info;
	

	/// <summary>
	/// Both stay null until CreateControls picks defaults; UpdateContent does nothing while either
	/// is null.
	/// </summary>
	private SentinelBuildingSearchModel	_selectedBuildingType;
	private SentinelLevelSearchModel		_selectedBuildingLevel;

	private readonly List<SentinelBuildingSearchModel>	_buildingsTypeList;
	/// <summary>
	/// Single levels 1 to 6 for non-city types; _cityLevelList holds three-level ranges used when
	/// the type id is 3.
	/// </summary>
	private readonly List<SentinelLevelSearchModel>		_buidingsLevelList;
	private readonly List<SentinelLevelSearchModel>		_cityLevelList;
    /// <summary>
    /// Set by UpdateContent and consumed by FrameUpdate.
    /// </summary>
    private bool _sendMessage;

    /// <summary>
    /// True only between OnUpdateItemData and the next response, which is then applied in place.
    /// </summary>
    private bool _preserveTilesOnUpdate; // Используется для обновления state у айтемов ситнеля без пересоздания самих айтемов. 
                     //Нужно для того, чтобы был правильный state тултипа для темориевого слоя при перезагрузке данных с сервере.

    private int _startLevel;
    private int _endLevel;
    private Braredex.Vikings.Server.API.Dictionary.LocationType _locationType;

    #region Interface for SentinelSelectBuildingTypeControl.cs and SentinelSelectBuildiongLevelControl.cs

        public override Point PreferableSize
        { 
            get 
            { 
                return new Point();
            }
        }

    public void SelectBuildingType(SentinelBuildingSearchModel model)
    {
        // Moving away from the city resets the level to the first single level; otherwise picking
        // the city resets it to the first range, 1–3. Both calls pass false, so only the final
        // UpdateContent runs.
        if (_selectedBuildingType != null && _selectedBuildingType.Id == 3) /*city was selected before*/
        {
			SelectBuildingLevel(_buidingsLevelList[0], false);
		}
        else if (model.Id == 3) /*city is selected*/
        { 
			SelectBuildingLevel(_cityLevelList[0] /*1-3 level*/, false);
		}
		_selectedBuildingType = model;
        _info.TypeText = model.Label;
        // The next response rebuilds the rows instead of updating them.
        _preserveTilesOnUpdate = false;
		UpdateContent();
	}

    public void SelectBuildingLevel(SentinelLevelSearchModel model, bool update = true)
    {
        _selectedBuildingLevel = model;
        _info.LevelText = model.Label;
        _preserveTilesOnUpdate = false;
        if (update)
        {
			UpdateContent();
		}
	}

    public SentinelBuildingSearchModel GetSelectedBuildingType()
    {
        return _selectedBuildingType;
    }

    public SentinelLevelSearchModel GetSelectedBuildingLevel()
    {
        return _selectedBuildingLevel;
    }

    public List<SentinelBuildingSearchModel> GetBuildingTypeList()
    {
        return _buildingsTypeList;
    }

    public List<SentinelLevelSearchModel> GetBuildingLevelList(int buildingID)
    {
        // Same id 3 rule as SelectBuildingType.
        if (buildingID == 3)
        {
            return _cityLevelList;
        }
        return _buidingsLevelList;
    }

	#endregion

	#region ControlInterface
	public SentinelContent()
		:base("EmptyControlWithBackground")
	{
		_buildingsTypeList	= new List<SentinelBuildingSearchModel>();
		_buidingsLevelList	= new List<SentinelLevelSearchModel>();
		_cityLevelList		= new List<SentinelLevelSearchModel>();
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		// Puts this control into the shared Data under "sentinel"; _info is built with the same
		// Data.
		Data.Set("sentinel", this);

		_scroll = new Scroll();
		_info = new SentinelNavigationInfoBlock(Data);

		AddChild(new VBorderSpacingControl(11));
        AddChild(_info);
		AddChild(new VBorderSpacingControl(3));
		AddChild(_scroll);
		AddChild(new VBorderSpacingControl(11));

	    // Rows hidden by scrolling are reported here so their items can be built or dropped.
	    _scroll.ItemVisibleChanged += ItemVisibleChangedHandler;
        _scroll.DisableInvisibleItems = true;

		FillLists();
		// Neither selection is set yet, so choosing the city (index 0) also selects the range 1–3
		// without an update; the next line and UpdateContent below only raise the same flag again,
		// giving one request.
		SelectBuildingType(_buildingsTypeList[0]);
		SelectBuildingLevel(_cityLevelList[0]);

		int watchTowerLevel = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower).Level;
		// With no watchtower (level 0) the radius is 0 and the level table is not read.
		int leagureToSeeSentinels = watchTowerLevel > 0 ? Core.Game.Dictionary.Buildings[6].Levels[watchTowerLevel].SearchRadius : 0;

		_info.RadiusText = String.Format(Language.WatchTower_Dialog.League, leagureToSeeSentinels);

		UpdateContent();

		Core.Server.Kingdom.WorldLocationsUpdateEvent += WorldLocationUpdateHandler;
	}

	public override void Clean()
	{
		// Unsubscribed first so a late response cannot reach this control while it is being
		// cleaned.
		Core.Server.Kingdom.WorldLocationsUpdateEvent -= WorldLocationUpdateHandler;
		base.Clean();
	}

    private void UpdateContent()
    {
        if (_selectedBuildingLevel == null || _selectedBuildingType == null)
        {
            return;
        }

        // No request here; FrameUpdate sends it with the values copied below.
        _sendMessage = true;
        _startLevel = _selectedBuildingLevel.StartLevel;
        _endLevel = _selectedBuildingLevel.EndLevel;
        // The type's Id doubles as the LocationType value, including 3 for the city.
        _locationType = (Braredex.Vikings.Server.API.Dictionary.LocationType)_selectedBuildingType.Id;

	}

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
		// The flag stays set while a command is waiting, so the request goes out in a later frame.
		if (Server.BasePlugin.IsWaitCommand)
        {
            return;
        }

        if (!_sendMessage)
        {
            return;
        }

        _sendMessage = false;
        Core.Server.Kingdom.RequestWorldLocations(Core.Game.User.CurrentCity.Id, _startLevel, _endLevel, _locationType);
    }

	private void FillLists()
	{
        // Order matters: index 0, the city, is the default type chosen in CreateControls.
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Stronghold_Dialog.City, 3));
		_buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Metallurgy].Value, (int) Braredex.Vikings.Server.API.Dictionary.LocationType.Metallurgy));
		_buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Haulery].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.Haulery));
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Shelter].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.Shelter));
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.LandMine].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.LandMine));
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Refractory].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.Refractory));
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Iron].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.Iron));
        _buildingsTypeList.Add(new SentinelBuildingSearchModel(Language.Locations.Name[(int)Braredex.Vikings.Server.API.Dictionary.LocationType.Granary].Value, (int)Braredex.Vikings.Server.API.Dictionary.LocationType.Granary));

        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 1), 1, 1));
        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 2), 2, 2));
        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 3), 3, 3));
        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 4), 4, 4));
        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 5), 5, 5));
        _buidingsLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.Level, 6), 6, 6));

        // Seven ranges of three levels each, from 1–3 to 19–21.
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 1, 3), 1, 3));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 4, 6), 4, 6));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 7, 9), 7, 9));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 10, 12), 10, 12));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 13, 15), 13, 15));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 16, 18), 16, 18));
        _cityLevelList.Add(new SentinelLevelSearchModel(String.Format(Language.WatchTower_Dialog.From4To6Levels, 19, 21), 19, 21));

	}


    private void CreateTiles(List<Data.LocationData> locations)
    {


        var cityPoint = Core.Game.User.CurrentCity.Point;

        // Sorts the received list in place, nearest squared distance to the current city first.
        locations.Sort((it1, it2) => it1.Point.SqrDistanceTo(cityPoint) - it2.Point.SqrDistanceTo(cityPoint) < 0 ? -1 : 1);

        for (var i = 0; i < locations.Count; i++)
        {
            // Rows get only their location; the item inside is built later when the row becomes
            // visible.
            _scroll.AddChild(new Sentinel.SentinelItemContent(locations[i]));
        }
        _scroll.Update();
    }

    private void RemoveTiles()
    {
        // Detaches items from OnUpdateItemData before the rows are cleaned, so removed items
        // cannot trigger refreshes.
        for (int j=0; j < _scroll.ChildCount; j++)
        {
            var row = _scroll.GetChild(j) as Sentinel.SentinelItemContent;
            if (row != null)
            {
                if (row.SentinelItem != null)
                {
                    row.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
                }
            }
        }
        
        _scroll.CleanChilds();
        _scroll.Update();
    }

    private void WorldLocationUpdateHandler(Data.WorldSectorData v)
    {
        // In-place updates keep the scroll position; a rebuild scrolls back to the start.
        if (_preserveTilesOnUpdate)
        {
            UpdateTiles(v.Locations);
        }
        else
        {
            RemoveTiles();
            CreateTiles(v.Locations);
            _scroll.ResetPosition();
        }
        // Reset after every response, so only the response to an item's own refresh is applied in
        // place.
        _preserveTilesOnUpdate = false;

		// Shows how many locations the response held.
		_info.ResultText = v.Locations.Count.ToString();
    }

    private void OnUpdateItemData()
    {
        // The refresh keeps the existing rows.
        _preserveTilesOnUpdate = true;
        UpdateContent();
    }

    private void UpdateTiles(List<Data.LocationData> locations)
    {
        var cityPoint = Core.Game.User.CurrentCity.Point;
        // Sorted the same way as CreateTiles so row i matches location i; only rows that have a
        // matching location are updated.
        locations.Sort((it1, it2) => it1.Point.SqrDistanceTo(cityPoint) - it2.Point.SqrDistanceTo(cityPoint) < 0 ? -1 : 1);
        for (var i = 0; i < _scroll.ChildCount && i < locations.Count; ++i)
        {
            var row = _scroll.GetChild(i) as Sentinel.SentinelItemContent;

            if (row != null)
            {
                if (row.SentinelItem != null)
                {
                    row.SentinelItem.UpdateData(locations[i]);
                    continue;
                }
                // Rows whose item is not built yet take the new location through
                // UpdateLocationData instead.
                row.UpdateLocationData(locations[i]);
            }
        }
    }

    private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
    {
        var item = control as SentinelItemContent;
        if (item == null)
            return;

        // Builds the item when its row scrolls into view and hooks its data change; a hidden row
        // is unhooked before its item is removed. Children that are not sentinel rows are ignored.
        if ((item.SentinelItem == null) && isVisible)
        {
            item.Create();
            item.SentinelItem.OnUpdateItemData += OnUpdateItemData;
        }
        else if ((item.SentinelItem != null) && !isVisible)
        {
            item.SentinelItem.OnUpdateItemData -= OnUpdateItemData;
            item.Remove();
        }
    }
	#endregion
}
