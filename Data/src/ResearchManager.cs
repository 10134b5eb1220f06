/*
 * Keeps the client's research levels and research queue in step with server notifications, and
 * re-raises each batch as a list of changed types or queue keys. Once the city and its Academy
 * building view have loaded, it recomputes that view's pin effect after every research, queue or
 * building change. It drops those subscriptions when the game stops.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

public class ResearchManager : BaseManager
{
    /// <summary>
    /// Academy view whose pin effect is driven here. It stays null until the city yields one and is
    /// reset when the game stops, and while it is null UpdatePinnEffect does nothing.
    /// </summary>
    private BuildingView _buildingView;

    public ResearchManager()
    {
        Core.Server.Research.Changed += ChangedHandler;
        Core.Server.Research.QueueChanged += QueueChangedHandler;
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
        Core.Game.GameStopped += GameStoppedHandler;
    }

    public event Parameter2Handler<UpdateTypes, List<ResearchType>> Changed;
    public event Parameter2Handler<UpdateTypes, List<int>> QueueChanged;

    /// <summary>
    /// Scans the queue entries in turn and returns the first whose Type matches, or null when there
    /// is no user or no match.
    /// </summary>
    public static Data.ResearchData FindResearchQueueByType(ResearchType type)
    {
        if (User == null) return null;
        foreach (var queue in User.ResearchQueue)
        {
            if (queue.Value.Type == type) return queue.Value;
        }

        return null;
    }

    private void UpdatePinnEffect()
    {
        if (_buildingView == null) return;

        var show = false;
        // The pin is shown only while nothing is queued; a non-empty queue leaves show false and
        // turns the effect off.
        if (User.ResearchQueue.Count == 0)
        {
            var classes = new List<ResearchClass>
                          {
                              ResearchClass.Battle, ResearchClass.Resource, ResearchClass.Talent,
                              ResearchClass.Development
                          };

            var finded = false;
            // Classes are checked in list order, and the finded flag stops the outer loop at the
            // first research that can be started, since one hit is enough.
            foreach (var cl in classes)
            {
                if (finded) break;
                var library = DataHelper.GetResearchByClass(cl); //Библиотека исследований
                var user = DataHelper.GetUserResearchByClass(cl); //открытые исследования
                for (var j = 0; j < library.Count; j++)
                {
                    var id = -1;
                    // Looks up the library research among the opened ones. For example, with
                    // opened [A, C] and library entry B, id stays -1, so B is checked as a new
                    // level-1 research.
                    for (var i = 0; i < user.Count; i++)
                    {
                        if (user[i] == library[j].Type)
                        {
                            id = i;
                            break;
                        }
                    }

                    DictionaryInfo.Condition problems = null;
                    if (id == -1)
                    {
                        problems = DataHelper.GetUpgradeProblems(library[j].Type, 1, -1);
                    }
                    else
                    {
                        var level = DataHelper.GetUserResearchLevel(user[id]);
                        var research = Core.Game.Dictionary.Research[user[id]];
                        // A research at its max level is skipped; otherwise the next level is
                        // checked, for example level 3 when the user holds level 2.
                        if (level >= research.MaxLevel) continue;
                        problems = DataHelper.GetUpgradeProblems(library[j].Type, level + 1, -1);
                    }

                    // A null problems object or no unmet requirements means this research can be
                    // started now.
                    if (problems == null || problems.Requirements.Count == 0)
                    {
                        show = true;
                        finded = true;
                        break;
                    }
                }
            }
        }

        _buildingView.EnablePinnEffect(show);
    }

    private void ChangedHandler(UpdateTypes type, Data.ResearchEventData data)
    {
        var list = new List<ResearchType>();
        foreach (var ed in data.List)
        {
            // Add and Update both write the level, so an Update for an unknown type also inserts
            // it; Remove drops the type.
            switch (type)
            {
                case UpdateTypes.Add:
                    Core.Game.User.Research[ed.Type] = ed.Level;
                    break;
                case UpdateTypes.Update:
                    Core.Game.User.Research[ed.Type] = ed.Level;
                    break;
                case UpdateTypes.Remove:
                    Core.Game.User.Research.Remove(ed.Type);
                    break;
            }

            list.Add(ed.Type);
        }

        // The list keeps the input order and is raised even when data.List is empty.
        if (Changed != null) Changed(type, list);
    }

    private void QueueChangedHandler(UpdateTypes type, Data.ResearchEventData data)
    {
        var list = new List<int>();
        foreach (var ed in data.List)
        {
            switch (type)
            {
                case UpdateTypes.Add:
                    // Add starts the entry's timer before storing it. Update and Remove expect an
                    // entry already stored under that QueueKey, and Remove stops its timer before
                    // dropping the entry.
                    AddTimer(ed);
                    User.ResearchQueue[ed.QueueKey] = ed;
                    break;
                case UpdateTypes.Update:
                    User.ResearchQueue[ed.QueueKey].Update(ed);
                    break;
                case UpdateTypes.Remove:
                    RemoveTimer(User.ResearchQueue[ed.QueueKey]);
                    User.ResearchQueue.Remove(ed.QueueKey);
                    break;
            }

            list.Add(ed.QueueKey);
        }

        if (QueueChanged != null) QueueChanged(type, list);
    }

    private void CityLoadedHandler()
    {
        // Only the Academy returned for index 0 gets the pin; without that building or its view,
        // nothing else is subscribed.
        var buildingData = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Academy, 0);
        if (buildingData == null) return;

        _buildingView = CityView_v2.Instance.GetBuildingViewByKey(buildingData.Key);
        if (_buildingView == null) return;

        // An already loaded view is handled at once; otherwise setup waits for BuildingLoaded.
        if (_buildingView.IsLoaded)
        {
            BuildingLoadedHandler(_buildingView);
        }
        else
        {
            _buildingView.BuildingLoaded += BuildingLoadedHandler;
        }
    }

    private void BuildingLoadedHandler(BuildingView view)
    {
        // Detaching first limits this setup to one run per load, so the subscriptions below are
        // not added twice by the event.
        _buildingView.BuildingLoaded -= BuildingLoadedHandler;
        UpdatePinnEffect();
        Core.Game.ResearchManager.Changed += ResearchManagerChangedHandler;
        Core.Game.ResearchManager.QueueChanged += ResearchManagerQueueChangedHandler;
        Core.Game.BuildingManager.Changed += BuildingManagerChangedHandler;
    }

    private void GameStoppedHandler()
    {
        if (_buildingView != null)
        {
            _buildingView.BuildingLoaded -= BuildingLoadedHandler;
        }

        _buildingView = null;
        // Removing a handler that was never added has no effect in C#, so this also runs correctly
        // when the Academy never loaded.
        Core.Game.ResearchManager.Changed -= ResearchManagerChangedHandler;
        Core.Game.ResearchManager.QueueChanged -= ResearchManagerQueueChangedHandler;
        Core.Game.BuildingManager.Changed -= BuildingManagerChangedHandler;
    }

    /// <summary>
    /// These three handlers ignore their arguments and only re-evaluate the pin effect.
    /// </summary>
    private void ResearchManagerChangedHandler(UpdateTypes type, List<ResearchType> types)
    {
        UpdatePinnEffect();
    }

    private void ResearchManagerQueueChangedHandler(UpdateTypes type, List<int> keys)
    {
        UpdatePinnEffect();
    }

    private void BuildingManagerChangedHandler(UpdateTypes type, int key, List<int> keys)
    {
        UpdatePinnEffect();
    }
}
