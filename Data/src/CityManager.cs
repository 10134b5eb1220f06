/*
 * Mirrors server city events (name, skin, position and resources) into the user's CityData and
 * raises CityChanged and ResourcesChanged. It opens panels for clicked cells and buildings after a
 * 0.3 second animation. It also answers which buildings fit a placement and whether a city may
 * move. A coroutine started by Init advances resource values locally once per second from each
 * resource's Gain, working on the objects in _resources, which is emptied when the game stops.
 */
using System.Collections;
using System.Collections.Generic;
using Data;
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CityManager : BaseManager
{
    public event ParameterHandler<int> CityChanged;
    public event EmptyHandler ResourcesChanged;

    public CityManager()
    {
        Core.Server.City.CityNameChanged += CityNameChangedHandler;
        Core.Server.City.CitySkinChanged += CitySkinChangedHandler;
        Core.Server.City.CityPositionChanged += CityPositionChangedHandler;
        Core.Server.City.CityResourceChanged += CityResourceChangedHandler;
        Core.Game.GameStopped += GameStoppedHandler;
    }

    public void Init()
    {
        Core.Game.StartCoroutine(ResourceUpdateCoroutine());
    }

    public void PlacementClicked(CellView cell)
    {
        // IsPanelOpening blocks further clicks during the 0.3 second delay. It is reset inside the
        // delayed callback.
        if (PanelManager.Instance.IsPanelOpening)
        {
            return;
        }
        
        PanelManager.Instance.IsPanelOpening = true;

        SoundManager.Instance.PlaySoundByName("click_base", false);
        
        cell.StartClickAnimation();
        Helper.Wait(0.3f, () =>
        {
            cell.StopClickAnimation();
            PanelManager.Instance.IsPanelOpening = false;

            // Building mode is checked when the delay ends, not at click time.
            if (Core.Game.BuildingManager.IsBuildingMode)
            {
                PanelManager.OpenBuildingPanel(cell.CityId, cell.PlacementId, Game.BuildingManager.Building);
            }
            else
            {
                PanelManager.OpenPlacementPanel(cell.CityId, cell.PlacementId);
            }
        }, "cityManagerClick");
    }

    public void BuildingClicked(BuildingView buildingView)
    {
        // Building clicks are ignored while placing a building.
        if (PanelManager.Instance.IsPanelOpening || Core.Game.BuildingManager.IsBuildingMode)
        {
            return;
        }

        PanelManager.Instance.IsPanelOpening = true;

        SoundManager.Instance.PlaySoundByName("click_base", false);

        buildingView.StartClickAnimation(0.3f);
        Helper.Wait(0.3f, () =>
        {
            buildingView.StopClickAnimation();
            SoundManager.Instance.PlaySoundByBuildingId(buildingView.Building.Building.Type);

            PanelManager.Instance.IsPanelOpening = false;
            PanelManager.OpenBuildingPanel(buildingView.Building);
            // based on type of building id open a panel;
        }, "cityManagerClick");
    }

    /// <summary>
    /// Filters dictionary buildings: the city type must be All or match the city, a nonzero fixed
    /// building id on the cell must match, the placement type must be None or match the cell, and a
    /// singleton must not already exist. An unknown placement gives an empty list.
    /// </summary>
    public List<Building> GetAvailableBuildings(int cityId, int placementId)
    {
        List<Building> result = new List<Building>(10);

        BuildingPlacement cell;
        if (!Core.Game.Dictionary.BuildingsPlacement.TryGetValue(placementId, out cell))
        {
            return result;
        }

        CityData city = GetCity(cityId);

        foreach (KeyValuePair<int, Building> kvp in Core.Game.Dictionary.Buildings)
        {
            Building building = kvp.Value;
            if ((building.CityType != CityType.All) && (building.CityType != city.Type))
            {
                continue;
            }

            if (cell.BuildingId != 0 && building.Id != cell.BuildingId)
            {
                continue;
            }

            if (building.PlacementType != PlacementType.None && building.PlacementType != cell.PlacementType)
            {
                continue;
            }

            if (building.Singleton && DataHelper.IsBuildingIdExists(kvp.Key, 0))
            {
                continue;
            }

            result.Add(building);
        }

        return result;
    }

    /// <summary>
    /// A negative argument uses the frame delta. For example, Value 90, Gain 5, Capacity 100, diff
    /// 1 gives 95, then 100; the next step gives 105, which is clamped to 100. Gain -5 from Value 3
    /// gives max(-2, 0) = 0.
    /// </summary>
    public void UpdateResourceTime(float seconds = -1)
    {
        float diff = seconds < 0 ? Time.deltaTime : seconds;

        for (int i = 0, c = _resources.Count; i < c; i++)
        {
            CityResourceData data = _resources[i];
            // A value already above capacity with positive gain, such as 120 with capacity 100, is
            // left as is rather than lowered.
            if (data.Value > data.Capacity && data.Gain > 0)
            {
                continue;
            }

            data.Value = Mathf.Max(data.Value + diff*data.Gain, 0);
            if (data.Value > data.Capacity && data.Gain > 0)
            {
                data.Value = data.Capacity;
            }
        }
    }

    /// <summary>
    /// Holds the same CityResourceData instances stored in city.Resources, so ticking these changes
    /// the city's values.
    /// </summary>
    private readonly List<CityResourceData> _resources = new List<CityResourceData>();

    /// <summary>
    /// The order of the checks decides which warning is shown. The first blocking case opens one
    /// alert and returns false.
    /// </summary>
    public bool CheckCityMove(int cityId)
    {
        CityData city = GetCity(cityId);
        if (city.ForeignMarch.Count > 0)
        {
            bool hasAttackMarch = false;
            foreach (KeyValuePair<int, ForeignMarchData> foreignMarchPair in city.ForeignMarch)
            {
                ForeignMarchData foreignMarch = foreignMarchPair.Value;
                if (foreignMarch.Type == MarchType.Attack)
                {
                    hasAttackMarch = true;
                    break;
                }
            }

            if (hasAttackMarch)
            {
                // When an attack march is present, a foreign reinforce or support march gets
                // warning 66 ahead of the attack warning.
                if (IsForeignReinforceMarch(cityId) || IsForeignSupportMarch(cityId))
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[66].Value, PanelManager.Back, Language.Common.Close, null, null, true);
                }
                else if (IsForeignAttackMarch(cityId))
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[61].Value, PanelManager.Back, Language.Common.Close, null, null, true);
                }
                else
                {
                    PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[26].Value, PanelManager.Back, Language.Common.Close, null, null, true);
                }

                return false;
            }
        }

        if (city.March.Count > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[26].Value, PanelManager.Back, Language.Common.Close, null, null, true);
            return false;
        }

        if (city.ReinforceMarch.Count > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[25].Value, PanelManager.Back, Language.Common.Close, null, null, true);
            return false;
        }

        // Foreign marches block the move unless DataHelper.GetMarchByType finds a scout march.
        if (city.ForeignMarch.Count > 0)
        {
            if (DataHelper.GetMarchByType(city, MarchType.Scout) == null)
            {
                PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[66].Value, PanelManager.Back, Language.Common.Close, null, null, true);
                return false;
            }
        }

        if (city.DefenceMarch.Count > 0)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.Warnings[27].Value, PanelManager.Back, Language.Common.Close, null, null, true);
            return false;
        }
        
        return true;
    }

    private bool IsForeignReinforceMarch(int cityId)
    {
        CityData city = GetCity(cityId);
        foreach (KeyValuePair<int, ForeignMarchData> foreignMarchPair in city.ForeignMarch)
        {
            ForeignMarchData foreignMarch = foreignMarchPair.Value;
            if (foreignMarch.Type == MarchType.Reinforce)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsForeignAttackMarch(int cityId)
    {
        CityData city = GetCity(cityId);
        foreach (KeyValuePair<int, ForeignMarchData> foreignMarchPair in city.ForeignMarch)
        {
            ForeignMarchData foreignMarch = foreignMarchPair.Value;
            if (foreignMarch.Type == MarchType.Attack)
            {
                return true;
            }
        }

        return false;
    }

    private bool IsForeignSupportMarch(int cityId)
    {
        CityData city = GetCity(cityId);
        foreach (KeyValuePair<int, ForeignMarchData> foreignMarchPair in city.ForeignMarch)
        {
            ForeignMarchData foreignMarch = foreignMarchPair.Value;
            if (foreignMarch.Type == MarchType.Support)
            {
                return true;
            }
        }

        return false;
    }

    private void CityNameChangedHandler(int id, string name)
    {
        CityData city = Core.Game.User.GetCity(id);
        city.Name = name;
        FireCityChange(id);
    }

    private void CityPositionChangedHandler(int id, Point p)
    {
        CityData city = Core.Game.User.GetCity(id);
        // Stores a new Point built from p instead of keeping the event's own instance.
        city.Point = new Point(p); 
        FireCityChange(id);
    }

    private void CitySkinChangedHandler(int id, int skinId)
    {
        CityData city = Core.Game.User.GetCity(id);
        city.SkinId = skinId;
        FireCityChange(id);
    }

    private void CityResourceChangedHandler(CityResourceEventData v)
    {
        CityData city = Core.Game.User.GetCity(v.CityId);
        foreach (KeyValuePair<ResourceType, CityResourceData> kvp in v.Resources)
        {
            // A known resource is updated in place, which keeps the object already in _resources.
            // A new resource is added both to _resources and to the city.
            if (city.Resources.ContainsKey(kvp.Key))
            {
                city.Resources[kvp.Key].Update(kvp.Value);
            }
            else
            {
                _resources.Add(kvp.Value);
                city.Resources[kvp.Key] = kvp.Value;
            }
        }

        FireResourcesChanged();
        FireCityChange(v.CityId);
    }

    private void FireCityChange(int id)
    {
        if (CityChanged != null)
        {
            CityChanged(id);
        }
    }

    private void GameStoppedHandler()
    {
        // Resources still present in city.Resources are later updated in place and not added
        // again, so only keys seen for the first time return to _resources.
        _resources.Clear();
    }

    /// <summary>
    /// Waits one frame, then polls once a second while there is nothing to tick. Otherwise each
    /// second it advances resources by exactly 1 second, whatever real time passed, and raises
    /// ResourcesChanged.
    /// </summary>
    private IEnumerator ResourceUpdateCoroutine()
    {
        yield return null;
        while (true)
        {
            if (User == null || User.Cities == null || _resources.Count == 0)
            {
                yield return new WaitForSeconds(1);
                continue;
            }
            yield return new WaitForSeconds(1);
            UpdateResourceTime(1);

            FireResourcesChanged();
        }
    }

    private void FireResourcesChanged()
    {
        if (ResourcesChanged != null)
        {
            ResourcesChanged();
        }
    }
}
