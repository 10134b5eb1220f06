/*
 * Fills the description panel for a building from Data. It uses a dictionary building under
 * "building" first and a built building under "buildingData" otherwise.
 */
using UnityEngine;

public class BuildingDescriptionBlock : DescriptionBlock
{
    public BuildingDescriptionBlock() : base(null, false)
    {
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        if (Data == null)
            return;
        IsLock = false;
        var building = Data.Get<DictionaryInfo.Building>("building");
        if (building != null)
        {
            Description = Language.Buildings.Description_full[building.Id];
            AdditionalInfo = string.Empty;
            SetImage(BuildingImageProperty, building.StoreIcon);
            DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(Data.CityId, 1, building);
            // Locks the view when the upgrade to level 1 in this city has requirements; a null
            // condition or an empty list leaves it unlocked.
            IsLock = condition != null && condition.Requirements.Count != 0;
        }
        else
        {
            var buildingData = Data.Get<Data.BuildingData>("buildingData");
            if (buildingData == null)
                return;
            Description = Language.Buildings.Description_full[buildingData.Building.Id];
            // The level and maximum level are formatted into the extra line only for a built
            // level; level 0 clears and hides it.
            if (buildingData.Level != 0)
            {
                AdditionalInfo = string.Format(Language.BuildingInfo.LevelOfBuilding, buildingData.Level, buildingData.Building.MaxLevel);
                AdditionalInfoVisibility = true;
            }
            else
            {
                AdditionalInfo = string.Empty;
                AdditionalInfoVisibility = false;
            }
            // The icon level is clamped to 1..21, so level 0 uses the level-1 icon.
            var level = Mathf.Clamp(buildingData.Level, 1, 21);
            SetImage(BuildingImageProperty, buildingData.Building.Levels[level].Icon);
        }
    }

}
