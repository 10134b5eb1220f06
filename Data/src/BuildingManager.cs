/*
 * Runs the building-placement mode of the city view and mirrors server building events into each
 * city's Buildings, BuildingsQueue and DestroyQueue. Queue and destroy entries are registered as
 * BaseManager timers when added and unregistered when removed. StartBuildingMode subscribes to
 * panel-open and view-change events so that either one ends the mode through StopBuildingMode.
 * GameStartedHandler re-enters normal mode for the remembered Building.
 */
using DictionaryInfo;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Data;
using System.Collections.Generic;

public class BuildingManager : BaseManager
{
    
    public event Parameter3Handler<UpdateTypes, int, List<int>> Changed;
    public event Parameter3Handler<UpdateTypes, int, List<int>> QueueChanged;
    public event Parameter3Handler<UpdateTypes, int, List<int>> DestroyChanged;
    public event ParameterHandler<bool> BuildingModeChanged;


    public BuildingManager()
    {
        Core.Server.Building.Changed += ChangedHandler;
        Core.Server.Building.QueueChanged += QueueChangeHandler;
        Core.Server.Building.DestroyChanged += DestroyChangedHandler;

        Core.Game.GameStarted += GameStartedHandler;
    }

    public bool IsBuildingMode { get; private set; }
    public bool IsBuildingAdvisorMode { get; private set; }
    /// <summary>
    /// True in either normal or advisor building mode.
    /// </summary>
    public bool ShowCellsAnimationMode { get { return IsBuildingMode || IsBuildingAdvisorMode; } }
    public Building Building { get; private set; }

    /// <summary>
    /// Closes all panels first. An unknown building id logs an error and returns before any mode
    /// state changes.
    /// </summary>
    public void StartBuildingMode(int buildingId, bool advisorMode = false )
    {
        PanelManager.CloseAll();
        if (!Game.Dictionary.Buildings.ContainsKey(buildingId))
        {
            Core.LogError("Failed to find building in dictionary: {0}", buildingId);
            return;
        }

        Building buildDictInfo = Game.Dictionary.Buildings[buildingId];
  
        CityView_v2.Instance.ShowZoneCells(buildDictInfo,true);
       
        if (advisorMode)
        {
            IsBuildingMode = false;
            IsBuildingAdvisorMode = true;
        }
        else
        {
            IsBuildingMode = true;
            IsBuildingAdvisorMode = false;
        }

        Building = buildDictInfo;
        if (!advisorMode)
        {
            CityView_v2.Instance.ShowPlacement(buildDictInfo);
        }
        else
        {
            // Advisor mode shows a random placement of the building's placement type through the
            // tutorial path instead of the normal placement display.
            int placementId = CityView_v2.Instance.GetRandomPlacementIdOfType(buildDictInfo.PlacementType);
            CityView_v2.Instance.TutorialShowPlacement(placementId, null);
        }

        // Both subscriptions are undone in StopBuildingMode.
        PanelManager.Instance.PanelOpened += PanelOpenedHandler;
        ViewSwitcher.Instance.Changed += ViewChangedHandler;
        if (BuildingModeChanged != null)
        {
            BuildingModeChanged(true);
        }

    }

    public void StopBuildingMode()
    {
        // When no mode is active this returns without raising BuildingModeChanged. Building itself
        // is not cleared by stopping.
        if (!IsBuildingMode && !IsBuildingAdvisorMode)
        {
            return;
        }

        IsBuildingMode = false;
        IsBuildingAdvisorMode = false;

        ViewSwitcher.Instance.Changed -= ViewChangedHandler;
        PanelManager.Instance.PanelOpened -= PanelOpenedHandler;

        CityView_v2.Instance.ShowZoneCells(null,true); 
        if (BuildingModeChanged != null)
        {
            BuildingModeChanged(false);
        }
    }

    /// <summary>
    /// Returns whether a new build or destroy job may start in the city, and opens the in-process
    /// dialog when it may not. With a P35 boost entry in User.Boosts, one job in total is allowed:
    /// one build or one destroy passes, but two builds, two destroys, or one of each fail.
    /// Otherwise any queued build or destroy blocks.
    /// </summary>
    public bool CheckBuildingTask(int cityId)
    {
        CityData currentCity = User.GetCity(cityId);

        // If this check passes but User.Boosts holds no P35 entry, the single-job rule below
        // applies.
        if (DataHelper.UserCanBuyItemOrHaveActiveBoost(BoostType.P35_ExtendedMegaBuildTimeBoost))
        {
            BoostData boostData = null;
            if (Core.Game.User.Boosts.TryGetValue(BoostType.P35_ExtendedMegaBuildTimeBoost, out boostData))
            {
                if (currentCity.BuildingsQueue.Count > 1 
                    || currentCity.DestroyQueue.Count > 1
                    || (currentCity.BuildingsQueue.Count > 0 && currentCity.DestroyQueue.Count > 0))
                {
                    PanelManager.OpenBuildingIsInProcessDialog();
                    return false;
                }
            }
            else if (currentCity.BuildingsQueue.Count != 0 || currentCity.DestroyQueue.Count != 0)
            {
                PanelManager.OpenBuildingIsInProcessDialog();
                return false;
            }
        }
        else if (currentCity.BuildingsQueue.Count != 0 || currentCity.DestroyQueue.Count != 0)
        {
            PanelManager.OpenBuildingIsInProcessDialog();
            return false;
        }

        return true;
    }
    private void ChangedHandler(UpdateTypes type, BuildingEventData buildings)
    {
        // Foreground loading is disabled for 4 seconds after each building change event, and each
        // event schedules its own re-enable.
        Core.Instance.AllowForegroundLoad = false;
        Helper.Wait(4.0f, () =>
        {
            Core.Instance.AllowForegroundLoad = true;
        }, "BuildingManager.AllowForegroundLoad");

        
        CityData city = GetCity(buildings.CityId);
        List<int> keys = new List<int>();
        foreach (BuildingData data in buildings.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    city.Buildings[data.Key] = data;
                    break;

                case UpdateTypes.Update:
                    // Update looks up the existing building through DataHelper rather than
                    // city.Buildings, and skips keys it cannot find.
                    BuildingData oldData = DataHelper.GetBuildingByKey(data.Key, 0);
                    if (oldData != null)
                    {
                        oldData.Update(data);
                    }
                    break;

                case UpdateTypes.Remove:
                    city.Buildings.Remove(data.Key);
                    break;
            }
            // Keys are collected for every entry, including updates that found nothing.
            keys.Add(data.Key);
        }
        if (Changed != null)
        {
            Changed(type, buildings.CityId, keys);
        }
        if (Core.Game.UnitsManager != null)
        {
            Core.Game.UnitsManager.UpdateHospitalsPinn();
        }
    }

    private void QueueChangeHandler(UpdateTypes type, BuildingEventData buildings)
    {
        List<int> keys = new List<int>();
        CityData city = GetCity(buildings.CityId);
        foreach (BuildingData data in buildings.List)
        {

            switch (type)
            {
                case UpdateTypes.Add:
                    // The incoming object is both the timer and the stored queue entry, so it
                    // counts down in place.
                    AddTimer(data);
                    city.BuildingsQueue[data.QueueKey] = data;
                    break;

                case UpdateTypes.Update:
                    if (city.BuildingsQueue.ContainsKey(data.QueueKey))
                    {
                        // Update is applied to the stored object, which is the instance registered
                        // as a timer, so the timer list needs no change here.
                        city.BuildingsQueue[data.QueueKey].Update(data);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (city.BuildingsQueue.ContainsKey(data.QueueKey))
                    {
                        // The timer removed is the stored entry registered on Add, not the
                        // incoming data object.
                        RemoveTimer(city.BuildingsQueue[data.QueueKey]);
                        city.BuildingsQueue.Remove(data.QueueKey);
                    }
                    break;
            }
            
            keys.Add(data.QueueKey);
        }
        if (QueueChanged != null)
        {
            QueueChanged(type, buildings.CityId, keys);
        }
        // Hospital pins are refreshed after building and queue changes, but not after destroy
        // changes.
        if (Core.Game.UnitsManager != null)
        {
            Core.Game.UnitsManager.UpdateHospitalsPinn();
        }
    }

    private void DestroyChangedHandler(UpdateTypes type, BuildingEventData buildings)
    {
        List<int> keys = new List<int>();
        CityData city = GetCity(buildings.CityId);
        foreach (BuildingData data in buildings.List)
        {

            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(data);
                    city.DestroyQueue[data.DestroyKey] = data;
                    break;

                case UpdateTypes.Update:
                    if (city.DestroyQueue.ContainsKey(data.DestroyKey))
                    {
                        city.DestroyQueue[data.DestroyKey].Update(data);
                    }
                    break;

                case UpdateTypes.Remove:
                    if (city.DestroyQueue.ContainsKey(data.DestroyKey))
                    {
                        RemoveTimer(city.DestroyQueue[data.DestroyKey]);
                        city.DestroyQueue.Remove(data.DestroyKey);
                    }
                    break;
            }

            keys.Add(data.DestroyKey);
        }
        if (DestroyChanged != null)
        {
            DestroyChanged(type, buildings.CityId, keys);
        }
    }

    void PanelOpenedHandler(DynamicControl v)
    {
        StopBuildingMode();
    }

    void ViewChangedHandler()
    {
        StopBuildingMode();
    }

    /// <summary>
    /// Only normal mode with a remembered building is restored after a game start; advisor mode is
    /// not.
    /// </summary>
    private void GameStartedHandler()
    {
        if (!IsBuildingMode || Building == null)
        {
            return;
        }
        StartBuildingMode(Building.Id, false);
    }
}
