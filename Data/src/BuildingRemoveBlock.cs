/*
 * Drives the remove-building block through three EZData properties: description, button text and
 * button enabled. UnitsUpdated and BuildingsUpdated both call UpdateData. UpdateData hides the
 * block for a missing, non-removable, queued or demolishing building; otherwise it sets the
 * message and button state from the training, last-barracks and hospital-recovery checks.
 * RemoveBuilding handles the button press. It ignores presses while a server command or panel
 * opening is pending, or while the button is disabled. A barracks with units queued in this city
 * goes to BarrackFullDialog, and every other building goes to the delete-building dialog.
 */
using EZData;
using Braredex.Vikings.Server.API;
using UnityEngine;


public class BuildingRemoveBlock : BaseBlock
{
    #region FIELDS


    private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateButtonEnabledProperty = new EZData.Property<bool>();

    #endregion


    #region PROPERRTIES


    public EZData.Property<string> DescriptionProperty
    {
        get { return this._privateDescriptionProperty; }
    }

    public string Description
    {
        get { return this.DescriptionProperty.GetValue(); }
        set { this.DescriptionProperty.SetValue(value); }
    }

    public EZData.Property<string> ButtonTextProperty
    {
        get { return this._privateButtonTextProperty; }
    }

    public string ButtonText
    {
        get { return this.ButtonTextProperty.GetValue(); }
        set { this.ButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<bool> ButtonEnabledProperty
    {
        get { return this._privateButtonEnabledProperty; }
    }

    public bool ButtonEnabled
    {
        get { return this.ButtonEnabledProperty.GetValue(); }
        set { this.ButtonEnabledProperty.SetValue(value); }
    }


    #endregion


    #region LOCAL METHODS

    public BuildingRemoveBlock() : base("BuildingsPanel/RemoveBlock")
    {
    }

    public void RemoveBuilding()
    {
        if (Server.BasePlugin.IsWaitCommand || PanelManager.Instance.IsPanelOpening)
            return;

        if (!ButtonEnabled)
            return;

        var currentB = this.Data.Get<Data.BuildingData>("buildingData");

        // For a hospital, removal stops here whenever the units manager's recovery check returns
        // false.
        if (currentB.Building.Type == DictionaryInfo.BuildingType.Hospital && !Core.Game.UnitsManager.CheckRecoveryUnits())
        {
            return;
        }
        if (currentB.Building.Type == DictionaryInfo.BuildingType.Barracks)
        {
            // Only the first queue entry belonging to this city is used, because the method
            // returns right after opening BarrackFullDialog, so at most one dialog opens per
            // press.
            foreach (var queueUnit in this.Data.City.UnitsQueue)
            {
                if (queueUnit.Value.CityId != this.Data.CityId)
                    continue;

                // The dialog receives the queue key, unit id and count, and "isBarrackRemoved"
                // marks that it was reached from demolition.
                var panelData = new PanelData();
                panelData.CityId = this.Data.CityId;
                panelData.QueueKey = queueUnit.Key;
                panelData.Set("unitId", queueUnit.Value.Id);
                panelData.Set("count", queueUnit.Value.Count);
                panelData.Set("isBarrackRemoved", true);

                SoundManager.Instance.PlaySoundByName("click_base");
                PanelManager.Instance.OpenPanel(typeof(BarrackFullDialog), panelData);
                return;
            }
        }

        PanelManager.OpenDeleteBuildingDialog(this.Data.Get<Data.BuildingData>("buildingData"));
    }


    #endregion


    #region EVENT HANDLERS

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();
        this.UpdateData();
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        this.UpdateData();
    }

    private void UpdateData()
    {
        if (this.Data == null)
            return;

        var buildData = this.Data.Get<Data.BuildingData>("buildingData");

        if (buildData == null || !buildData.Building.Removable)
        {
            this.Visible = false;
            return;
        }

        var currentIsInQueue = DataHelper.GetQueueBuilding(buildData.Key, this.Data.CityId);
        var currentIsDestroy = DataHelper.GetDestroyBuilding(buildData.Key, this.Data.CityId);

        // A building that is still being built or upgraded, or is already being demolished, gets
        // no remove option.
        if (currentIsInQueue != null || currentIsDestroy != null)
        {
            this.Visible = false;
            return;
        }

        this.Visible = true;

        this.ButtonText = Language.Common.RemoveBuilding;

        // The training check runs first, so a barracks with a non-empty training queue keeps its
        // button enabled even if it is the last one; the press then leads to BarrackFullDialog
        // instead of demolition.
        if (this.IsUnitTrain())
        {
            this.Description = Language.Barracks_Dialog.YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning;
            this.ButtonEnabled = true;
        }
        else
            if (this.IsLastBuildingByType(DictionaryInfo.BuildingType.Barracks))
            {
                this.Description = Language.Barracks_Dialog.YouCantDemolishBarracksIfItIsLastOneInCityOrIfWarriorTrainingProcessIsRunning;
                this.ButtonEnabled = false;
            }
            else
                if (this.IsUnitsRecover() && this.IsLastBuildingByType(DictionaryInfo.BuildingType.Hospital))
                {
                    this.Description = Language.Message.ImpossibleToDemolishInfirmaryDuringRecoveringWarriorsSpeedUpRecoveringProcess;
                    this.ButtonEnabled = false;
                }
                else
                {
                    this.Description = Language.BuildingInfo.YouCanRemoveBuilding;
                    this.ButtonEnabled = true;
                }
    }

    private bool IsUnitsRecover()
    {
        var currentB = this.Data.Get<Data.BuildingData>("buildingData");
        return (currentB.Building.Type == DictionaryInfo.BuildingType.Hospital) && (DataHelper.GetRecoveryQueueData(this.Data.CityId) != null);
    }

    private bool IsUnitTrain()
    {
        var currentB = this.Data.Get<Data.BuildingData>("buildingData");
        var currentCity = DataHelper.GetCity(this.Data.CityId);
        return (currentB.Building.Type == DictionaryInfo.BuildingType.Barracks) && (currentCity.UnitsQueue.Count > 0);
    }

    /// <summary>
    /// Returns true when the current building has the given type and no other building of that type
    /// counts as working. A building counts as working when it has a level above zero and is not
    /// being demolished. Example: two barracks, the other at level 0, gives true.
    /// </summary>
    private bool IsLastBuildingByType(DictionaryInfo.BuildingType type = DictionaryInfo.BuildingType.Barracks)
    {
        var currentB = this.Data.Get<Data.BuildingData>("buildingData");
        if (currentB.Building.Type != type)
            return false;
        var aviableCount = false;
        var barracks = DataHelper.GetBuildingsByType(type, this.Data.CityId);
        foreach (var i in barracks)
        {
            if (i.Key == currentB.Key)
                continue;
            if (i.Level == 0)
                continue;
            var buildingD = DataHelper.GetDestroyBuilding(i.Key, this.Data.CityId);
            if (buildingD != null)
                continue;
            aviableCount = true;
            break;
        }
        return !aviableCount;
    }

    #endregion
}
