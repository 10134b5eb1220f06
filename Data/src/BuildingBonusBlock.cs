/*
 * Fills a list of bonuses for one building when building data changes. It reads from Data either a
 * built building with its level or a bare dictionary building. It hides itself when the building
 * is being destroyed or has no matching level. Otherwise it rebuilds its children as one
 * BuildingBonusItem per bonus type, plus XP, power and present rows. The result of FillBonuses
 * becomes the block's visibility, and the parent is then asked to update.
 */
using EZData;

public class BuildingBonusBlock : BonusBlock
{
    /// <summary>
    /// Bindable flag behind BorderVisibility; FillBonuses sets it true on each refill and false for
    /// a castle at its maximum level.
    /// </summary>
    readonly Property<bool> _privateBorderVisibilityProperty = new Property<bool>();
    public BuildingBonusBlock()
    {
    }

    public Property<bool> BorderVisibilityProperty
    {
        get { return _privateBorderVisibilityProperty; }
    }

    public bool BorderVisibility
    {
        get { return BorderVisibilityProperty.GetValue(); }
        set { BorderVisibilityProperty.SetValue(value); }
    }
    
    protected override void BuildingsUpdated() 
    {
        base.BuildingsUpdated();
        // Skips the refresh while the owning panel is being cleaned, or before the block has data
        // or a parent panel.
        if (Data == null || ParentPanel == null || ParentPanel.IsCleaning)
            return;

        DictionaryInfo.Building building;
        // Level 1 is kept when Data holds only a dictionary building under "building", so the
        // bonuses of the first level are shown.
        int lvl = 1;
        var buildingData = Data.Get<Data.BuildingData>("buildingData");
        if (buildingData != null)
        {
            // A building found by DataHelper.GetDestroyBuilding for this key and city hides the
            // block and builds no rows.
            var destroyingBuilding = DataHelper.GetDestroyBuilding(buildingData.Key, Data.CityId);
            if (destroyingBuilding != null)
            {
                Visible = false;
                return;
            }
            building = buildingData.Building;
            lvl = buildingData.Level;
        }
        else
        {
            building = Data.Get<DictionaryInfo.Building>("building");
        }
        if (building == null)
        {
            Visible = false;
            return;
        }
        // Parent.Update runs only on this path, after the children and visibility have been
        // replaced.
        Visible = FillBonuses(building, lvl);
        Parent.Update();
    }

    private bool FillBonuses(DictionaryInfo.Building building, int level)
    {
        // Levels past the maximum are clamped, e.g. level 12 of a 10-level building is read as
        // level 10.
        if (level >= building.MaxLevel)
        {
            level = building.MaxLevel;
        }
        
        if (!building.Levels.ContainsKey(level))
        {
            // With no entry for the level, no rows are built and BuildingsUpdated turns this false
            // into Visible = false.
            return false;
        }
        CleanChilds();
        var bonusesByType = DataHelper.GetBuildingBonuses(building.Type, level, true);
        if (bonusesByType != null)
        {
            for (var i = 0; i < bonusesByType.Count; i++)
            {
                DictionaryInfo.BuildingBonusType bonusType = bonusesByType[i];
                // A bonus type gets a row if the current level grants it or, below the maximum
                // level, if the next level will grant it.
                if (building.Levels[level].Bonuses.ContainsKey(bonusType))
                {
                    AddChild(new BuildingBonusItem(bonusType));
                }
                else if (level + 1 <= building.MaxLevel && building.Levels[level + 1].Bonuses.ContainsKey(bonusType))
                {
                    AddChild(new BuildingBonusItem(bonusType));
                }
            }
        }
        BorderVisibility = true;
        if (level != building.MaxLevel)
        {
            Caption = Language.BuildingInfo.RewardImprove;
            AddChild(new BuildingBonusItem(DictionaryInfo.BuildingBonusType.Xp));
            AddChild(new BuildingBonusItem(DictionaryInfo.BuildingBonusType.Power));
        }
        else
        {
            Caption = Language.BuildingInfo.ReachedMaxLevelOfBuilding;
            if (building.Type == DictionaryInfo.BuildingType.Castle)
            {
                BorderVisibility = false;
            }
        }
        DictionaryInfo.BuildingLevel nextLevelInfo;
        // Presents of the next level are added only when that level exists and lists them.
        if (!building.Levels.TryGetValue(level + 1, out nextLevelInfo))
        {
            return true;
        }
        if (nextLevelInfo.BuildingPresents == null)
        {
            return true;
        }
        for (var i = 0; i < nextLevelInfo.BuildingPresents.Count; i++)
        {
            AddChild(new BuildingBonusPresentItem(nextLevelInfo.BuildingPresents[i]));
        }
        return true;
    }

}
