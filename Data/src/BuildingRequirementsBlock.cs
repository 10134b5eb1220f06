/*
 * Shows the requirements the current building must meet for its next level, and rebuilds them on
 * every buildings update. It hides itself when the building is queued, being demolished or has no
 * requirements.
 */
using UnityEngine;

public class BuildingRequirementsBlock : RequirementBlock
{
    #region PROPERTIES

    protected override Transform ContentTransform
    {
        get { return this.Instance.transform.Find("Table"); }
    }


    #endregion


    #region EVENTS HANDLERS

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();

        if (this.Data == null || this.ParentPanel == null || this.ParentPanel.IsCleaning)
        {
            return;
        }

        // Old rows are cleared first, so repeated updates do not stack duplicate requirement rows.
        this.CleanChilds();

        var buildData = this.Data.Get<Data.BuildingData>("buildingData");
        if (buildData != null)
        {
            var currentIsInQueue = DataHelper.GetQueueBuilding(buildData.Key, this.Data.CityId);
            var currentIsDestroy = DataHelper.GetDestroyBuilding(buildData.Key, this.Data.CityId);
            if (currentIsInQueue != null || currentIsDestroy != null)
            {
                this.Visible = false;
                return;
            }
        }

        // With no "buildingData", the building is not built yet, so the dictionary "building" is
        // used at level 0. That yields the requirements for level 1; an existing level-3 building
        // yields those for level 4.
        var building = (buildData != null) ? buildData.Building : this.Data.Get<DictionaryInfo.Building>("building");
        var level = (buildData != null) ? buildData.Level : 0;
        var errData = DataHelper.GetUpgradeProblems(this.Data.CityId, level + 1, building);
        if (errData == null || errData.Requirements.Count == 0)
        {
            this.Visible = false;
            return;
        }

        this.RequirementsText = string.Format(Language.BuildingInfo.RequirementImprove, level + 1);
        this.FillRequirements(errData);
        this.AddChild(new VBorderSpacingControl(5));
        this.Visible = true;
    }


    #endregion
}
