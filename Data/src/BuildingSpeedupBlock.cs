/*
 * Drives a speedup panel for one building queue entry, which is either construction/upgrade or
 * removal, chosen by the "isDestroy" flag in Data. Each buildings update looks the entry up, keeps
 * it in _queueData and rebuilds Description. The free boost asks the server to finish that same
 * entry.
 */
using Data;


public class BuildingSpeedupBlock : SpeedupBlock
{
    public override void FreeBoostClick()
    {
        // The same flag picks the server call here, so it has to match the queue that
        // BuildingsUpdated read the entry from.
        bool isDestroy = Data.Get<bool>("isDestroy");

        if (isDestroy)
        {
            Core.Server.Building.DestroyComplete(Data.CityId, Data.QueueKey);
        }
        else
        {
            Core.Server.Building.Complete(Data.CityId, Data.QueueKey);
        }
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        _checkFreeSpeedup = true;

        if (Data == null)
        {
            return;
        }

        bool isDestroy = Data.Get<bool>("isDestroy");

        var baseData = isDestroy ? 
            DataHelper.GetBuildingDestroyData(Data.QueueKey, Data.CityId) : 
            DataHelper.GetBuildingQueueData(Data.QueueKey, Data.CityId);
        if (baseData == null)
        {
            return;
        }

        // This is stored before the building lookup, so a missing building still leaves the timer
        // data set but keeps the old Description.
        _queueData = baseData;

        var buildingData = DataHelper.GetBuildingData(baseData.Key, Data.CityId);
        if (buildingData == null)
        {
            return;
        }

        if (isDestroy)
        {
            Description = Language.BuildingInfo.BuildingsRemovalInProgress + " " + Language.Buildings.Name[buildingData.Building.Id];
        }
        else
        {
            // Level 0 means first construction; any other level shows the target level, e.g. Level
            // 3 is shown as level 4.
            Description = buildingData.Level != 0
                ? string.Format(Language.SpeedUpProcess_Dialog.BuildingIsImprovedUpToLevel,Language.Buildings.Name[buildingData.Building.Id].Value, buildingData.Level + 1)
                : string.Format(Language.SpeedUpProcess_Dialog.ConstructionOfBuildingInProgress, Language.Buildings.Name[buildingData.Building.Id].Value);
        }
    }
}
