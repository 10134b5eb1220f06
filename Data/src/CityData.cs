/*
 * Holds one city's client-side state: buildings, units, marches and resources in dictionaries
 * keyed by id or type, plus population and worker counters, and loads the city's visual skin.
 * Castle looks the castle building up through DataHelper and caches it once it is found.
 * GetSkinAndLevel needs the castle to exist. It parses the main skin config into Skin once, then
 * loads the config for the castle's current level if Skin has not loaded that level yet, and only
 * then runs the callback. Skin and _castle are the state these loading steps share.
 */
using System.Collections.Generic;
using DictionaryInfo;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CityData
{
    /// <summary>
    /// Cache behind Castle; a null lookup is not stored, so the lookup repeats until the castle
    /// building exists.
    /// </summary>
    private Data.BuildingData _castle;

    public readonly Dictionary<int, Data.BuildingData> Buildings = new Dictionary<int, Data.BuildingData>(20);

    public readonly Dictionary<int, Data.BuildingData> BuildingsQueue = new Dictionary<int, Data.BuildingData>(2);

    public readonly Dictionary<int, Data.BuildingData> DestroyQueue = new Dictionary<int, Data.BuildingData>(2);

    public readonly Dictionary<UnitId, Data.UnitData> Units = new Dictionary<UnitId, Data.UnitData>(20);

    public readonly Dictionary<int, Data.UnitData> UnitsQueue = new Dictionary<int, Data.UnitData>(2);

    public readonly Dictionary<UnitId, Data.UnitData> HidedUnits = new Dictionary<UnitId, Data.UnitData>(20);

    public readonly Dictionary<string, Data.LocationData> Locations = new Dictionary<string, Data.LocationData>();

    public readonly Dictionary<ResourceType, Data.CityResourceData> Resources = new Dictionary<ResourceType, Data.CityResourceData>();

    public readonly Dictionary<string, AssaultData> Assault = new Dictionary<string, AssaultData>();

    public readonly Dictionary<int, Data.MarchData> March = new Dictionary<int, Data.MarchData>();

    public readonly Dictionary<int, Data.ReinforceData> ReinforceMarch = new Dictionary<int, Data.ReinforceData>();

    public readonly Dictionary<int, Data.ReinforceData> DefenceMarch = new Dictionary<int, Data.ReinforceData>();

    public readonly Dictionary<int, Data.ForeignMarchData> ForeignMarch = new Dictionary<int, Data.ForeignMarchData>();

    public CityData(int id)
    {
        Id = id;
        Type = CityType.Home;
        Point = new Point();
    }

    public int Id { get; private set; }

    public CityType Type { get; private set; }

    public string Name { get; set; }

    public Point Point { get; set; }

    /// <summary>
    /// The kingdom is read from Point.Z rather than stored, so assigning a new Point changes it.
    /// </summary>
    public int KingdomId { get { return Point.Z; } }

    public int Population { get; set; }

    public int Idle { get; set; }

    public int Workers { get; set; }

    public int Upkeep { get; set; }

    public int Builders { get; set; }

    public int SkinId { get; set; }

    /// <summary> Holds city data by level </summary>
    public CitySkin Skin { get; private set; }

    public Data.HeroData Hero { get; set; }

    /// <summary> Castle building </summary>
    public Data.BuildingData Castle
    {
        get
        {
            if (_castle != null)
                return _castle;
            return _castle = DataHelper.GetBuildingByType(BuildingType.Castle, Id);
        }
    }

    /// <summary> Starts an asynchronous request for a city environment </summary>
    public void GetSkinAndLevel(System.Action callback)
    {
        Data.BuildingData city = Castle;

        // Without a castle there is no level to load, so the method returns and the callback is
        // not run.
        if (city == null)
            return;

        // The main config was parsed on an earlier call, so the load goes straight to the level
        // step.
        if (Skin != null)
        {
            CitySkinCreateCallback(callback);
            return;
        }

        Bundles.Configs.Load(new LoadWaiter<TextAsset>
        {
            sender = this,
            Callback = (config) =>
            {
                CitySkinLoadCallback(config.text, callback);
                // The bundle is unloaded once its text has been handed to the parser.
                Bundles.Configs.UnloadAsset("city/map/s.unity3d");
            }
        }, string.Format("city/map/s.unity3d"));
    }

    private void CitySkinLoadCallback(string config, System.Action callback)
    {
        // On an empty config the error is logged, Skin stays unset and the callback is not run.
        if(string.IsNullOrEmpty(config))
        {
            Core.LogError("Failed to find city skin main json: id={0}", Id);
            return;
        }

        // Parse local configs
        ThreadHelper.WaitJob(() => {
            Skin = new CitySkin(Id, config);
        }, () => {
            // Runs after the parse job, so Skin is set before the level step reads it.
            CitySkinCreateCallback(callback);
        });
    }

    private void CitySkinCreateCallback(System.Action callback)
    {
        // Castle.Level is read at this moment; if Skin already holds that level, loading is
        // skipped and the callback runs at once.
        if (Skin.IsLevelLoaded(Castle.Level))
        {
            if (callback != null)
                callback();
            return;
        }

        // The level is padded to two digits: level 7 gives city/map/s_07.unity3d and level 12
        // gives city/map/s_12.unity3d.
        string cityBundlePath = string.Format("city/map/s_{0:00}.unity3d", Castle.Level);
        Bundles.Configs.Load(new LoadWaiter<TextAsset>
        {
            sender = this,
            Callback = (config) =>
            {
                CitySkinLoadLevelCallback(config.text, callback);
                Bundles.Configs.UnloadAsset(cityBundlePath);
            }
        }, cityBundlePath);
    }

    private void CitySkinLoadLevelCallback(string config, System.Action callback)
    {
        if(string.IsNullOrEmpty(config))
        {
            Core.LogError("Failed to find city skin level json: id={0}, level={1}", Id, Castle.Level);
            return;
        }
        // Copied to a local so the job loads the config under one fixed level value.
        int level = Castle.Level;

        // Parse local configs
        ThreadHelper.WaitJob(() => {
            Skin.LoadLevel(level, config);
        }, callback);
    }
}
