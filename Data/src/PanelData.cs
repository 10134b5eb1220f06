/*
 * Holds a panel's parameters as a string-keyed bag of objects with typed accessors, plus a tracked
 * world location. Get returns default(T) when the key is absent or the stored value isn't a T, so
 * a missing int reads as 0. The first assignment to WorldLocation records its point and subscribes
 * to kingdom location and sector updates. Those updates reload the location for that point from
 * the user's WorldLocations and raise WorldLocationChanged with the old and new values. Clean
 * drops the event's listeners and the subscription.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API.Dictionary;

public class PanelData
{
    /// <summary>
    /// Lets SubscribeWorldLocation and UnsubscribeWorldLocation each act only once, so the
    /// kingdom-manager handlers are never added twice.
    /// </summary>
    private bool _worldLocationDataSubscribed;

    private readonly Dictionary<string, object> _dynamics = new Dictionary<string, object>();

    public event Parameter2Handler<WorldLocationData, WorldLocationData> WorldLocationChanged;

    public void Set(string key, object value)
    {
        // Overwrites any earlier value for the key.
        _dynamics[key] = value;
    }

    public T Get<T>(string key)
    {
        if (!Contain(key))
            return default(T);

        object v = _dynamics[key];
        // A stored null fails the is check, so it also reads as default(T).
        if (v is T)
            return (T) v;

        return default(T);
    }

    public bool Contain(string key)
    {
        return _dynamics.ContainsKey(key);
    }

    public void Remove(string key)
    {
        if (_dynamics.ContainsKey(key))
        {
            _dynamics.Remove(key);
        }
    }

    public User User
    {
        get { return Core.Game.User; }
    }

    public int CityId
    {
        get { return Get<int>("cityId"); }
        set { Set("cityId", value); }
    }

    /// <summary>
    /// Looked up through the user on each read, using CityId, which is 0 when unset.
    /// </summary>
    public CityData City
    {
        get { return Core.Game.User.GetCity(CityId); }
    }

    public int QueueKey
    {
        get { return Get<int>("queueKey"); }
        set { Set("queueKey", value); }
    }

    public int PlacementId
    {
        get { return Get<int>("placementId"); }
        set { Set("placementId", value); }
    }

    public ResearchType ResearchType
    {
        get { return Get<ResearchType>("researchType"); }
        set { Set("researchType", value); }
    }

    public int SkillId
    {
        get { return Get<int>("skillId"); }
        set { Set("skillId", value); }
    }

    public ArmorData ArmorData
    {
        get { return Get<ArmorData>("ArmorData"); }
        set { Set("ArmorData", value); }
    }

    public WorldLocationData WorldLocation
    {
        get { return Get<WorldLocationData>("worldLocation"); }
        set
        {
            var prev = WorldLocation;
            Set("worldLocation", value);
            // Only an assignment made while no location and no point are known fixes the point.
            // Later assignments keep that point, so reloads always look up the same cell.
            if (prev == null && WorldLocationPoint == null)
            {
                WorldLocationPoint = value.Point;
                SubscribeWorldLocation();
            }

            if(WorldLocationChanged != null)
            {
                WorldLocationChanged(prev, value);
            }
        }
    }

    public Point WorldLocationPoint { get; set; }

    public int QuestKey
    {
        get { return Get<int>("questKey"); }
        set { Set("questKey", value); }
    }

    public void Clean()
    {
        // Assigning null removes every subscriber at once.
        WorldLocationChanged = null;
        UnsubscribeWorldLocation();
    }

    ~PanelData()
    {
        Clean();
    }

    void SubscribeWorldLocation()
    {
        if(_worldLocationDataSubscribed)
        {
            return;
        }
        _worldLocationDataSubscribed = true;
        Core.Game.KingdomManager.LocationReceived += LocationReceivedHandler;
        Core.Game.KingdomManager.SectorReceived += SectorReceivedHandler;
    }

    void UnsubscribeWorldLocation()
    {
        if(!_worldLocationDataSubscribed)
        {
            return;
        }
        _worldLocationDataSubscribed = false;
        Core.Game.KingdomManager.LocationReceived -= LocationReceivedHandler;
        Core.Game.KingdomManager.SectorReceived -= SectorReceivedHandler;
    }

    void LocationReceivedHandler(LocationData v)
    {
        if (v.Point != WorldLocationPoint)
        {
            return;
        }

        UpdateWorldLocation();
    }

    void SectorReceivedHandler(WorldSectorData data, HashSet<Point> emptyPoints)
    {
        // A point listed among the sector's empty points is reloaded from the user's
        // WorldLocations without scanning the sector's locations.
        if(WorldLocationPoint != null && emptyPoints.Contains(WorldLocationPoint))
        {
            UpdateWorldLocation();
            return;
        }

        // Otherwise a reload happens for each sector location at the tracked point.
        for (int i = 0; i < data.Locations.Count; i++)
        {
            if (data.Locations[i].Point != WorldLocationPoint)
            {
                continue;
            }
            
            UpdateWorldLocation();
        }
    }

    void UpdateWorldLocation()
    {
        // A point missing from the dictionary yields null, and the setter still raises
        // WorldLocationChanged with null as the new value.
        WorldLocation = Core.Game.User.WorldLocations.ContainsKey(WorldLocationPoint) ? Core.Game.User.WorldLocations[WorldLocationPoint] : null;
    }
}
