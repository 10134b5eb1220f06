/*
 * Builds one barracks row for a unit and keeps its count and lock state current as the base block
 * reports unit and building changes. Name and picture are set once, on creation. Count and lock
 * are recomputed for whichever city is current at each update, and a click reads the count again
 * for that city before opening the details.
 */
using EZData;
using UnityEngine;

/// <summary>
/// A unit in the barracks list: picture, name, how many stand in the current city and a lock while
/// its training requirements are not met. A click opens the unit's details.
/// </summary>
public class BarrackUnitListItem : BaseBlock
{
    /// <summary>
    /// Static unit description from the dictionary; per-city numbers are looked up from its id on
    /// each update, not stored here.
    /// </summary>
    private readonly DictionaryInfo.Unit _unit;
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateNameProperty = new Property<string>();
    private readonly Property<string> _privateCountProperty = new Property<string>();
    private readonly Property<bool> _privateIsLockProperty = new Property<bool>();

    public BarrackUnitListItem(DictionaryInfo.Unit unit)
        : base("BuildingsPanel/Barrack/BarrackUnitListItem")
    {
        _unit = unit;
    }

    public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    public Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name { get { return NameProperty.GetValue(); } set { NameProperty.SetValue(value); } }

    public Property<string> CountProperty { get { return _privateCountProperty; } }
    public string Count { get { return CountProperty.GetValue(); } set { CountProperty.SetValue(value); } }

    public Property<bool> IsLockProperty { get { return _privateIsLockProperty; } }
    public bool IsLock { get { return IsLockProperty.GetValue(); } set { IsLockProperty.SetValue(value); } }

    protected override void CreateControls()
    {
        Name = (string)Language.Units.Name[(int)_unit.Id];
        SetImage(ImageProperty, _unit.Icon);

        base.CreateControls();
    }

    protected override void UnitsUpdated()
    {
        base.UnitsUpdated();

        int cityId = Core.Game.User.CurrentCityId;
        Data.UnitData unitData = DataHelper.GetUnitById(_unit.Id, cityId);
        // A city with no record of this unit shows 0.
        Count = Helper.FormatNumberWithSeparator(unitData != null ? unitData.Count : 0);

        // Asks what blocks training one unit in this city; a null result or one with no
        // requirements leaves the row unlocked.
        DictionaryInfo.Condition condition = DataHelper.GetUpgradeProblems(cityId, _unit, 1);
        IsLock = condition != null && condition.Requirements.Count > 0;
    }

    protected override void BuildingsUpdated()
    {
        base.BuildingsUpdated();
        // Building changes rerun the unit refresh, so the lock is recomputed whenever buildings
        // change as well as units.
        UnitsUpdated();
    }

    /// <summary>
    /// Opens the details with training, and with dismissal when the city holds some of the unit.
    /// </summary>
    public void ItemClick()
    {
        int cityId = Core.Game.User.CurrentCityId;
        Data.UnitData unitData = DataHelper.GetUnitById(_unit.Id, cityId);
        // A missing record and a zero count both mean none, so dismissal is offered only when at
        // least one unit stands in the city.
        bool hasUnits = unitData != null && unitData.Count > 0;
        PanelManager.OpenUnitDetails(cityId, _unit.Id, true, false, hasUnits, true);
    }
}
