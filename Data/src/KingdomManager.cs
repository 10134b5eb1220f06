/*
 * Keeps the client's picture of the kingdom map: the kingdom list, and a per-point cache of world
 * locations in User.WorldLocations that is filled from server sector, location and
 * kingdom-location events. Sector requests are throttled. RequestKingdomSectorsFromCache answers
 * at once from the cache and queues sectors that were not requested in the last 30 seconds. The
 * loop in UpdateCoroutine, started by StartCoroutine, expires those cooldowns and sends the queued
 * sectors in one batch every second. A demo location can be laid over one point; while it is
 * shown, server data for that point is kept aside and is put back by RemoveDemoLocation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using API = Braredex.Vikings.Server.API;
using Dictionary = Braredex.Vikings.Server.API.Dictionary;

public class KingdomManager : BaseManager
{
    /// <summary>
    /// Seconds a sector stays on cooldown after it is requested, and the extra time added to the
    /// timestamp of demo and restored locations.
    /// </summary>
    private const int LOCATION_KEEP_TIME = 30;

    /// <summary>
    /// Sector point mapped to the Time.time at which its cooldown ends; sectors in this map are not
    /// queued again by RequestKingdomSectorsFromCache.
    /// </summary>
    private readonly Dictionary<Point, float> _lastRequestedSectors = new Dictionary<Point, float>();
    /// <summary>
    /// Sectors waiting for the next one-second tick of UpdateCoroutine, which sends them all in one
    /// RequestSectors call.
    /// </summary>
    private readonly HashSet<Point> _sectorsToRequest = new HashSet<Point>();

    /// <summary>
    /// Both kingdom maps are rebuilt by KingdomListHandler, and a kingdom whose point is already
    /// taken goes into neither.
    /// </summary>
    public Dictionary<Point, KingdomData> KingdomsByPoint = new Dictionary<Point, KingdomData>();
    public Dictionary<int, KingdomData> KingdomsById = new Dictionary<int, KingdomData>();

    /// <summary>
    /// Holds only the latest callback passed to GetWonderLocationData; it is not cleared after use.
    /// </summary>
    private System.Action<LocationData> _wonderLocationDataCallback;

    /// <summary>
    /// Point of the demo location while one is shown, otherwise null; the sector and location
    /// handlers check it so server data does not overwrite the demo.
    /// </summary>
    public static Point DemoLocationPoint;
    public static LocationData DemoLocationData;
    /// <summary>
    /// Server data for the demo point seen while the demo is shown; null means that point is empty
    /// and RemoveDemoLocation reports an empty location.
    /// </summary>
    private LocationData _demoOriginalLocation;

    private Point _wonderLocationPoint = new Point(256 , 512 , 0);

    #region Events

    public event EmptyHandler KingdomsChanged;

    public event ParameterHandler<LocationData> LocationReceived;

    public event ParameterHandler<Dictionary<Point, LocationData>> LocationsReceived;

    public event Parameter2Handler<WorldSectorData, HashSet<Point>> SectorReceived;

    #endregion

    public KingdomManager()
    {
        Core.Server.Kingdom.KingdomListEvent += KingdomListHandler;
        Core.Server.Kingdom.SectorUpdateEvent += SectorUpdateHandler;
        Core.Server.Kingdom.LocationUpdateEvent += LocationUpdateHandler;
        Core.Server.Kingdom.KingdomLocationsUpdateEvent += KingdomLocationUpdateHandler;
    }

    public bool IsKingdomListExpired { get; set; }

    public void ClearCache()
    {
        if (User != null && User.WorldLocations != null)
        {
            User.WorldLocations.Clear();
        }

        _lastRequestedSectors.Clear();
        _sectorsToRequest.Clear();
    }

    /// <summary>
    /// Runs forever once started, with one pass per second; expired cooldowns are first collected
    /// into a list because removing from a Dictionary while enumerating it throws.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        var remove = new List<Point>();

        while (true)
        {
            foreach (var kvp in _lastRequestedSectors)
            {
                if (kvp.Value > UnityEngine.Time.time) continue;
                remove.Add(kvp.Key);
            }

            // If the server is not available, the expired keys stay in the list and are removed on
            // a later pass, and the queued sectors wait too.
            if (Core.Server != null && Core.Server.Kingdom != null)
            {
                remove.ForEach(p => _lastRequestedSectors.Remove(p));
                remove.Clear();

                if (_sectorsToRequest.Count > 0)
                {
                    Core.Server.Kingdom.RequestSectors(_sectorsToRequest);
                    _sectorsToRequest.Clear();
                }
            }

            yield return new UnityEngine.WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Sends the sectors at once, ignoring any cooldown, but still starts a 30-second cooldown for
    /// each one so the cache path will not ask for it again soon.
    /// </summary>
    public void RequestKingdomSectorsFromServer(List<Point> data)
    {
        foreach (var p in data)
        {
            // Removing the point from the queue keeps the next tick from requesting the same
            // sector a second time.
            if (_sectorsToRequest.Contains(p))
            {
                _sectorsToRequest.Remove(p);
            }

            _lastRequestedSectors[p] = UnityEngine.Time.time + LOCATION_KEEP_TIME;
        }

        if (data.Count > 0)
        {
            Core.Server.Kingdom.RequestSectors(data);
        }
    }

    /// <summary>
    /// A single location pushed by the server: an Empty type removes the cached point, and any
    /// other type replaces it with a fresh timestamp.
    /// </summary>
    private void LocationUpdateHandler(LocationData l)
    {
        var pt = l.Point;

        // While the demo covers this point, the real data is only stored for restoring later, and
        // no LocationReceived is raised.
        if (DemoLocationPoint == pt)
        {
            _demoOriginalLocation = l;
            return;
        }

        if (l.Type == API.Dictionary.LocationType.Empty)
        {
            Core.Game.User.WorldLocations.Remove(pt);
        }
        else
        {
            Core.Game.User.WorldLocations[pt] = new WorldLocationData(pt, l, UnityEngine.Time.time);
        }

        if (LocationReceived != null)
        {
            LocationReceived(l);
        }
    }

    // Temp vars used to reduce GC
    private HashSet<Point> existingLocations = new HashSet<Point>();
    /// <summary>
    /// Both sets are reused on each call, so the emptyPoints set passed to SectorReceived is
    /// cleared when the next sector arrives.
    /// </summary>
    private HashSet<Point> emptyPoints = new HashSet<Point>();

    /// <summary>
    /// Caches every location in the sector, then treats each point of the sector that the response
    /// left out as empty.
    /// </summary>
    private void SectorUpdateHandler(WorldSectorData v)
    {
        existingLocations.Clear();
        emptyPoints.Clear();

        for (var i = 0; i < v.Locations.Count; i++)
        {
            var l = v.Locations[i];
            var pt = l.Point;

            // The demo point is marked as present so the empty-point pass below does not clear it.
            if (DemoLocationPoint == pt)
            {
                _demoOriginalLocation = l;
                existingLocations.Add(pt);
                continue;
            }

            Core.Game.User.WorldLocations[pt] = new WorldLocationData(pt, l, UnityEngine.Time.time);
            existingLocations.Add(pt);
        }

        // This will ensure we will get empty locations in return 
        for (int x = v.X * 4; x < v.X * 4 + 4; x++)
        {
            for (int y = v.Y * 8; y < v.Y * 8 + 8; y++)
            {
                // A sector spans 4 x-values and 8 y-values, so sector (2, 3) covers x 8 to 11 and
                // y 24 to 31, which is 32 points in kingdom v.KingdomId.
                var pt = new Point(x, y, v.KingdomId);
                
                if (existingLocations.Contains(pt))
                {
                    continue;
                }

                // When the demo point is missing from the response, the stored original is
                // dropped, so RemoveDemoLocation will report an empty location.
                if (pt == DemoLocationPoint)
                {
                    _demoOriginalLocation = null;
                }
                else 
                {
                    Core.Game.User.WorldLocations.Remove(pt);
                    emptyPoints.Add(pt);
                }
            }
        }

        if (SectorReceived != null)
        {
            SectorReceived(v, emptyPoints);
        }
    }

    /// <summary>
    /// Replaces both kingdom maps with the new list; a kingdom at a point that is already used is
    /// logged and skipped.
    /// </summary>
    private void KingdomListHandler(KingdomListData list)
    {
        KingdomsByPoint.Clear();
        KingdomsById.Clear();

        for (var i = 0; i < list.Kingdoms.Count; i++)
        {
            var kingdom = list.Kingdoms[i];
            if (KingdomsByPoint.ContainsKey(kingdom.Point))
            {
                Core.LogWarning("Kingdom {0} spawned at position of other kingdom {1}: {2}",
                    kingdom.KingdomId, KingdomsByPoint[kingdom.Point].KingdomId, kingdom.Point);
                continue;
            }
            KingdomsById.Add(kingdom.KingdomId, kingdom);
            KingdomsByPoint.Add(kingdom.Point, kingdom);
        }

        // The flag is reset after each list that is received; only the setter shown here changes
        // it otherwise.
        IsKingdomListExpired = false;

        if (KingdomsChanged != null)
        {
            KingdomsChanged();
        }
    }

    public void StartCoroutine()
    {
        Core.Game.StartCoroutine(UpdateCoroutine());
    }

    /// <summary>
    /// Opens the wonder dialog only when the looked-up data has the WorldWonder type; missing data
    /// or any other type opens the location dialog.
    /// </summary>
    public void LocationClicked(Point pt)
    {
        var data = DataHelper.GetLocationData(pt);

        if (data != null && data.Data != null && data.Data.Type == Braredex.Vikings.Server.API.Dictionary.LocationType.WorldWonder)
        {
            PanelManager.ShowWorldWonderDialog(data);
        }
        else
        {
            PanelManager.ShowWorldLocationDialog(data, pt);
        }

    }

    /// <summary>
    /// Places the demo at Core.Game.StudyLocationPoint, saves any cached data for that point so it
    /// can be restored, writes the demo into the cache and raises LocationReceived.
    /// </summary>
    public void RequestDemoLocation()
    {
        DemoLocationPoint = Core.Game.StudyLocationPoint;
        // A Z of 0 is filled in with the kingdom of the current city, so the point matches cache
        // keys, which carry a kingdom id.
        if (DemoLocationPoint.Z == 0)
        {
            DemoLocationPoint.Z = Core.Game.User.CurrentCity.KingdomId;
        }

        WorldLocationData locationData;
        if (Core.Game.User.WorldLocations.TryGetValue(DemoLocationPoint, out locationData))
        {
            _demoOriginalLocation = locationData.Data;
        }

        DemoLocationData = LocationData.GetDemo(DemoLocationPoint);

        Core.Game.User.WorldLocations[DemoLocationPoint] = new WorldLocationData(DemoLocationPoint, DemoLocationData, UnityEngine.Time.time + LOCATION_KEEP_TIME);
        if (LocationReceived != null)
        {
            LocationReceived(DemoLocationData);
        }
    }

    /// <summary>
    /// Does nothing when no demo is shown; otherwise it clears the demo and then restores the saved
    /// data, or, when none was saved, raises LocationReceived with an empty location.
    /// </summary>
    public void RemoveDemoLocation()
    {
        if (DemoLocationPoint == null) return;
        
        Core.Game.User.WorldLocations.Remove(DemoLocationPoint);
        // The point is copied before DemoLocationPoint is set to null so it can still be used for
        // the restore.
        var pt = DemoLocationPoint;
        DemoLocationData = null;
        DemoLocationPoint = null;
        
        if (_demoOriginalLocation != null)
        {
            Core.Game.User.WorldLocations[pt] = new WorldLocationData(pt, _demoOriginalLocation, UnityEngine.Time.time + LOCATION_KEEP_TIME);
            if (LocationReceived != null)
            {
                LocationReceived(_demoOriginalLocation);
            }
        }
        else if (LocationReceived != null)
        {
            LocationReceived(LocationData.GetEmpty(pt));
        }

        _demoOriginalLocation = null;
    }

    public void SubscribeSectors(List<Point> sectors)
    {
        Core.Server.Kingdom.AddWatch(sectors);
    }

    public void UnSubscribeSectors()
    {
        // Calls AddWatch with an empty list in place of the sector list.
        Core.Server.Kingdom.AddWatch(new List<Point>());
    }

    /// <summary>
    /// True only when DataHelper finds a Reinforce march from myCityId to the location's point.
    /// </summary>
    public bool IsMyResourceLocation(WorldLocationData location, int myCityId)
    {
        var march = DataHelper.GetMarchByPoint(location.Data.Point, myCityId, API.MarchDirection.Reinforce);
        return march != null;
    }

    /// <summary>
    /// With showWarning, the map moves only after the player confirms; No calls PanelManager.Back
    /// and leaves the view as it is.
    /// </summary>
    public void NavigateToLocation(Point pt, bool showWarning = true)
    {
        if (showWarning)
        {
            PanelManager.OpenAlertDialog(new PanelManager.AlertDialogData
            {
                Caption = Language.Message.Attention,
                Text = string.Format(Language.Message.YouSureYouWantToGoToTheseCoordinates, pt.X, pt.Y),
                YesAction = () =>
                {
                    PanelManager.CloseAll();
                    KingdomView_v2.ShowLocation(pt);
                },
                YesText = Language.Common.Yes,
                NoAction = PanelManager.Back,
                NoText = Language.Common.Noo,
                Point = pt
            });
        }
        else
        {
            PanelManager.CloseAll();
            KingdomView_v2.ShowLocation(pt);
        }
    }

    /// <summary>
    /// Raises LocationsReceived at once with the cached data for the given sectors, and queues only
    /// the sectors that have no running cooldown.
    /// </summary>
    public void RequestKingdomSectorsFromCache(List<Point> data)
    {
        var cached = new Dictionary<Point, LocationData>();

        foreach (var tmp in data)
        {
            // Convert sector point to location point kept for cache lookup
            var p = new Point(0, 0, tmp.Z);
            // Each location point in the sector is looked up as in SectorUpdateHandler: x from
            // tmp.X * 4 to +3 and y from tmp.Y * 8 to +7.
            for (var y = 0; y < 8; y++)
            {
                p.Y = tmp.Y * 8 + y;
                for (var x = 0; x < 4; x++)
                {
                    p.X = tmp.X * 4 + x;

                    WorldLocationData pd;
                    if (Core.Game.User.WorldLocations.TryGetValue(p, out pd) && pd != null)
                    {
                        cached.Add(pd.Point, pd.Data);
                    }
                }
            }

            // Checking last sector request timeout and ignore this sector request if it timeouts
            if (_lastRequestedSectors.ContainsKey(tmp)) continue;

            // Example: a sector queued when Time.time is 100 is skipped by further calls until
            // UpdateCoroutine drops its entry on its first tick at or after 130.
            _lastRequestedSectors[tmp] = UnityEngine.Time.time + LOCATION_KEEP_TIME;
            _sectorsToRequest.Add(tmp);
        }

        if (LocationsReceived != null)
        {
            LocationsReceived(cached);
        }
    }

    /// <summary>
    /// Asks the server for the single location at _wonderLocationPoint in the given kingdom; the
    /// answer comes back through KingdomLocationUpdateHandler.
    /// </summary>
    public void GetWonderLocationData(int kingdomId, System.Action<LocationData> callback)
    {
        _wonderLocationDataCallback = callback;
        // Request corresponding location
        Core.Server.Kingdom.RequestLocations(kingdomId, _wonderLocationPoint.X, _wonderLocationPoint.X + 1, _wonderLocationPoint.Y, _wonderLocationPoint.Y + 1);
    }

    // Handles location update of separate location / stronghold
    // Being called on each location update
    private void KingdomLocationUpdateHandler(KingdomsLocationData v)
    {
        // Searching wonder location from all the locations
        foreach (var l in v.Locations)
        {
            // Only the first WorldWonder location goes to the callback; every response without one
            // is logged as an error.
            if (l.Type != API.Dictionary.LocationType.WorldWonder)
            {
                continue;
            }

            if (_wonderLocationDataCallback != null)
            {
                _wonderLocationDataCallback(l);
            }

            return;
        }

        Core.LogError("Can't find wonder location data in response!");
    }
}
