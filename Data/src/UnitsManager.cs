/*
 * Mirrors the server's unit, training-queue, hideout and recovery updates into the client's
 * per-city and user-level data, then raises each change again as its own event with the affected
 * ids. The constructor subscribes to the server notifications and to the city view's load event.
 * Each handler applies Add, Update or Remove to every item in the batch, then notifies listeners
 * once. Recovery-unit changes also refresh the pin effect on hospital building views, at once or
 * when a view finishes loading. CheckRecoveryUnits lets an action go ahead only when no recovery
 * is running, and otherwise offers a speed-up dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Braredex.Vikings.Server.API.Dictionary;

public class UnitsManager : BaseManager
{
    #region Events
    
    /// <summary>
    /// Raised after a unit batch is applied, with the update type, the city id and every unit id in
    /// the batch, including ids whose removal found nothing.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<UnitId>> Changed;
    /// <summary>
    /// Carries queue keys rather than unit ids, matching how UnitsQueue is indexed.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<int>> QueueChanged;
    /// <summary>
    /// Raised with no arguments, so listeners must reread the city's hidden units themselves.
    /// </summary>
    public event EmptyHandler HideoutChanged;

    /// <summary>
    /// Recovery state lives on the user rather than the city; the city id passed on comes straight
    /// from the server payload.
    /// </summary>
    public event Parameter3Handler<UpdateTypes, int, List<UnitId>> RecoveryChanged;
    public event Parameter3Handler<UpdateTypes, int, List<int>> RecoveryQueueChanged; 

    #endregion

    #region Methods

    /// <summary>
    /// Returns true when the recovery queue is empty. Otherwise it opens the alert and returns
    /// false at once, so the caller must stop; the Yes action runs later.
    /// </summary>
    public bool CheckRecoveryUnits()
    {
        if (User.RecoveryQueue.Count == 0)
        {
            return true;
        }
        PanelManager.OpenAlertDialog(Language.Lazaret_Dialog.Tab_Recovery,
                                     Language.Message.ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess,
                                     () =>
                                         {
                                             PanelManager.Back();
                                             // Rechecked because the queue may have emptied while
                                             // the dialog was open, for example when the last
                                             // recovery finished.
                                             if (User.RecoveryQueue.Count == 0)
                                             {
                                                 return;
                                             }
                                             // Only the first entry in the dictionary's
                                             // enumeration order is offered for speed-up.
                                             var queueItem = User.RecoveryQueue.First();
                                             PanelManager.ShowHospitalSpeedup(queueItem.Value.CityId, queueItem.Key, null);
                                         }, Language.Common.Yes,
                                     PanelManager.Back, Language.Common.Noo, false);
        return false;
    }

    /// <summary>
    /// Finds the hospital buildings and updates each one's pin effect. Views that are not loaded
    /// yet get a BuildingLoaded subscription, which BuildingLoadedHandler removes after it fires
    /// once.
    /// </summary>
    public void UpdateHospitalsPinn()
    {
        var hospitals = DataHelper.GetBuildingsByType(DictionaryInfo.BuildingType.Hospital, 0);
        if(hospitals == null || hospitals.Count < 1)
            return;
        foreach (var data in hospitals)
        {
            var buildingView = CityView_v2.Instance.GetBuildingViewByKey(data.Key);
            if(buildingView == null)
                return;
            if (buildingView.IsLoaded)
            {
                // Goes through the same handler as deferred views; removing a delegate that was
                // never added is a no-op in C#.
                BuildingLoadedHandler(buildingView);
            }
            else
            {
                buildingView.BuildingLoaded += BuildingLoadedHandler;
            }

        }
    }
    #endregion

    #region Private methods and fields

    private BuildingView _buildingView = null;

    /// <summary>
    /// CityView_v2.Instance must already exist here, because its CityLoaded event is subscribed in
    /// this constructor.
    /// </summary>
    public UnitsManager()
    {
        Core.Server.Unit.Changed += ChangedHandler;
        Core.Server.Unit.QueueChanged += QueueChangedHandler;
        Core.Server.Unit.HideoutChanged += HideoutChangedHandler;
        Core.Server.Recovery.RecoveryChanged += RecoveryChangedHandler;
        Core.Server.Recovery.RecoveryQueueChanged += RecoveryQueueChangedHandler;
        
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
    }

    /// <summary>
    /// Add and Update are treated alike. An existing unit is updated in place, so references held
    /// elsewhere stay current, and a new id stores the incoming object.
    /// </summary>
    private void ChangedHandler(UpdateTypes type, Data.UnitEventData data)
    {
        CityData cityData = Core.Game.User.GetCity(data.CityId);
        List<UnitId> ids = new List<UnitId>();

        foreach (Data.UnitData unitData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (!cityData.Units.ContainsKey(unitData.Id)) 
                        cityData.Units[unitData.Id] = unitData;
                    else 
                        cityData.Units[unitData.Id].Update(unitData);
                    break;
                case UpdateTypes.Remove:
                    // Removing an absent id just returns false, so a repeated Remove does nothing.
                    cityData.Units.Remove(unitData.Id);
                    break;
            }
            // Each id is reported whether or not the dictionary actually changed.
            ids.Add(unitData.Id);
        }

        if (Changed != null)
            Changed(type, cityData.Id, ids);
    }

    /// <summary>
    /// Queue entries are keyed by QueueKey. Add registers a timer before storing, and Remove
    /// unregisters the stored entry's timer, which keeps timers paired with queue entries.
    /// </summary>
    private void QueueChangedHandler(UpdateTypes type, Data.UnitEventData data)
    {
        CityData cityData = Core.Game.User.GetCity(data.CityId);
        List<int> ids = new List<int>();

        foreach (Data.UnitData unitData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(unitData);
                    cityData.UnitsQueue[unitData.QueueKey] = unitData;
                    break;
                // An Update for an unknown key is ignored rather than inserted.
                case UpdateTypes.Update:
                    if (cityData.UnitsQueue.ContainsKey(unitData.QueueKey))
                    {
                        cityData.UnitsQueue[unitData.QueueKey].Update(unitData);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (cityData.UnitsQueue.ContainsKey(unitData.QueueKey))
                    {
                        // The timer is removed from the stored instance, because that instance,
                        // not the incoming payload, is the one AddTimer registered.
                        RemoveTimer(cityData.UnitsQueue[unitData.QueueKey]);
                        cityData.UnitsQueue.Remove(unitData.QueueKey);
                    }
                    break;
            }
            ids.Add(unitData.QueueKey);
        }

        if (QueueChanged != null)
            QueueChanged(type, cityData.Id, ids);
    }

    /// <summary>
    /// Uses the same upsert-or-remove pattern as ChangedHandler, applied to hidden units and
    /// without collecting ids.
    /// </summary>
    private void HideoutChangedHandler(UpdateTypes type, Data.UnitEventData data)
    {
        CityData cityData = Core.Game.User.GetCity(data.CityId);

        foreach (Data.UnitData unitData in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    if (!cityData.HidedUnits.ContainsKey(unitData.Id))
                        cityData.HidedUnits[unitData.Id] = unitData;
                    else
                        cityData.HidedUnits[unitData.Id].Update(unitData);
                    break;
                case UpdateTypes.Remove:
                    cityData.HidedUnits.Remove(unitData.Id);
                    break;
            }
        }

        if (HideoutChanged != null)
            HideoutChanged();
    }

    /// <summary>
    /// Only a count per unit id is kept. Add and Update both overwrite, so receiving 5 and then 3
    /// for one id leaves 3.
    /// </summary>
    private void RecoveryChangedHandler(UpdateTypes type, Data.RecoveryEventData data)
    {
        List<UnitId> ids = new List<UnitId>();

        foreach (Data.RecoveryData recoveryData in data.UnitsList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                case UpdateTypes.Update:
                    User.RecoveryUnits[recoveryData.Id] = recoveryData.Count;
                    break;
                case UpdateTypes.Remove:
                    if (User.RecoveryUnits.ContainsKey(recoveryData.Id))
                    {
                        User.RecoveryUnits.Remove(recoveryData.Id);
                    }
                    break;
            }
            ids.Add(recoveryData.Id);
        }

        if (RecoveryChanged != null)
            RecoveryChanged(type, data.CityId, ids);

        // Recovery counts drive the hospital pin decision, so the pins are refreshed after every
        // batch.
        UpdateHospitalsPinn();
    }

    /// <summary>
    /// Mirrors QueueChangedHandler but works on the user's RecoveryQueue, which CheckRecoveryUnits
    /// reads.
    /// </summary>
    private void RecoveryQueueChangedHandler(UpdateTypes type, Data.RecoveryEventData data)
    {
        List<int> ids = new List<int>();

        foreach (Data.RecoveryData queueData in data.QueueList)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    AddTimer(queueData);
                    User.RecoveryQueue[queueData.QueueKey] = queueData;
                    break;
                case UpdateTypes.Update:
                    if (User.RecoveryQueue.ContainsKey(queueData.QueueKey))
                    {
                        User.RecoveryQueue[queueData.QueueKey].Update(queueData);
                    }
                    break;
                case UpdateTypes.Remove:
                    if (User.RecoveryQueue.ContainsKey(queueData.QueueKey))
                    {
                        RemoveTimer(User.RecoveryQueue[queueData.QueueKey]);
                        User.RecoveryQueue.Remove(queueData.QueueKey);
                    }
                    break;
            }
            ids.Add(queueData.QueueKey);
        }

        if (RecoveryQueueChanged != null)
            RecoveryQueueChanged(type, data.CityId, ids);
    }
    
    /// <summary>
    /// Pins are refreshed when the city finishes loading, since building views may not exist before
    /// then.
    /// </summary>
    private void CityLoadedHandler()
    {
        UpdateHospitalsPinn();
    }

    private void BuildingLoadedHandler(BuildingView view)
    {
        // Unsubscribes first so that each deferred subscription fires only once.
        view.BuildingLoaded -= BuildingLoadedHandler;
        UpdatePinnEffect(view);
    }

    /// <summary>
    /// The pin is shown only when User.ResearchQueue is empty and at least one recovery entry
    /// exists. For example, 2 recovering units with an empty research queue show it, while one item
    /// in the research queue hides it.
    /// </summary>
    private void UpdatePinnEffect(BuildingView buildingView)
    {
        if(buildingView == null)
            return;
        bool show = false;
        if (User.ResearchQueue.Count == 0 && Core.Game.User.RecoveryUnits.Count > 0)
            show = true;
        buildingView.EnablePinnEffect(show);
    }
    #endregion
}
