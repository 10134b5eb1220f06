/*
 * A troop-selection block for assault marches that reads "assaultData", "marchType" and
 * "startTime" from the panel Data. For an existing assault it shows a Send button and counts down
 * the assault's remaining time each frame. Without one it shows a Form button and the timer chosen
 * by the "startTime" index. GetMaxMarchUnit caps the selectable count, and UpdateCounters uses
 * that cap for the count label and the button state.
 */
using System;
using Braredex.Vikings.Server.API;
using UnityEngine;
using Data;

class WorldSendAssaultBlock : WorldSendBlock
{
    /// <summary>
    /// Loaded from panel Data in CreateControls; null means a new assault is being formed.
    /// </summary>
    private AssaultData _assaultData;

    #region Constructor

    public WorldSendAssaultBlock() : base("Assault/AssaultSendBlock")
    {
        
    }
    #endregion

    #region properties


    private readonly EZData.Property<string> _privateAssaultStartTimeLabelProperty = new EZData.Property<string>();

    public EZData.Property<string> AssaultStartTimeLabelProperty
    {
        get { return _privateAssaultStartTimeLabelProperty; }
    }

    public string AssaultStartTimeLabel
    {
        get
        {
            return AssaultStartTimeLabelProperty.GetValue();
        }
        set
        {
            AssaultStartTimeLabelProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateAssaultStartTimeProperty = new EZData.Property<string>();

    public EZData.Property<string> AssaultStartTimeProperty
    {
        get { return _privateAssaultStartTimeProperty; }
    }

    public string AssaultStartTime
    {
        get
        {
            return AssaultStartTimeProperty.GetValue();
        }
        set
        {
            AssaultStartTimeProperty.SetValue(value);
        }
    }

    #endregion

    #region Methods

    #region override methods
    public override void UpdateCounters(int deltaCount, int deltaCapacity, int maxCount)
    {
        if (this.Data == null)
        {
            return;
        }
        LastCount = deltaCount;
        LastCapacity = deltaCapacity;

        // The maxCount argument is replaced by this block's own cap.
        maxCount = GetMaxMarchUnit();
        if (_assaultData == null)
        {
            SendButtonText = Language.Common.Form;
        }
        else
        {
            SendButtonText = Language.Common.Send;
        }

        ChooseAllButtonText = Language.Common.SelectAll;
        UnselectAllButtonText = Language.Common.RemoveSelected;
        CountLabel = Language.Attack_Dialog.Number;
        CapacityLabel = Language.Attack_Dialog.Capacity;

        // When the selected count exceeds the cap, the count is shown in a warning color tag;
        // otherwise both numbers use the normal colors.
        Count = string.Format(LastCount > maxCount ? "[A01010]{0}[FEE39B]/ [DBA463]{1}" : "[FEE39B]{0} / [DBA463]{1}",
            Helper.FormatNumberWithSeparator(LastCount, 0, ","),
            Helper.FormatNumberWithSeparator(maxCount, 0, ","));

        Capacity = Helper.FormatNumberWithSeparator(LastCapacity, 0, ",");
        Title = Language.Attack_Dialog.FormationOfTroop;
        // Mathf.Max keeps the threshold at least 1. With a cap of 0, any selection of 1 or more
        // still switches ButtonStateVisibility to 0.
        if (LastCount >= Mathf.Max(maxCount, 1))
            ButtonStateVisibility = 0;
        else
            ButtonStateVisibility = 1;
    }

    #endregion


    protected override void FrameUpdate()
    {
        if (_assaultData != null)
        {
            // Refreshes the countdown every frame, only while an existing assault is loaded.
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime, " ");
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _assaultData = Data.Get<AssaultData>("assaultData");
        AssaultStartTimeLabel = Language.OnslaughtMoreDetailed_Dialog.TimeUntilBeginningOfOnslaught;
        if (_assaultData != null)
        {
            AssaultStartTime = Helper.SecondsToString(_assaultData.RemainingTime, " ");
        }
        else
        {
            // With no assault yet, "startTime" is an index into the dictionary's AssaultTimers,
            // and the chosen timer is shown as a fixed duration.
            var index = Data.Get<int>("startTime");
            
            AssaultStartTime = Helper.SecondsToString(Core.Game.Dictionary.AssaultTimers[index], " ");
        }
    }

    protected int GetMaxMarchUnit()
    {
        var addition = DataHelper.GetBuildingBonus(DictionaryInfo.BuildingType.MilitaryBlock, DictionaryInfo.BuildingBonusType.AssaultMaxUnits,
               Core.Game.User.CurrentCity.Id);
        var count = DataHelper.GetMaxMarchUnit(Core.Game.User.CurrentCityId);

        // For assault marches, the building bonus is replaced by the assault's free room. This
        // step reads "assaultData" directly, so that key must be set along with "marchType".
        if (Data.Get<MarchType>("marchType") == MarchType.Assault)
        {
            var assault = Data.Get<AssaultData>("assaultData");

            addition = assault.MaxUnits - assault.CurrentUnits;
        }

        // The cap is the smaller of the city's march limit and the addition. For example, a limit
        // of 3000 and 800 free room give 800.
        return (int)Math.Min(count, addition);
    }
    #endregion
}
