/*
 * Builds a data-bound tile for one army unit. The constructor sets the icon, the count text and
 * whether the counter shows, all once. The press and click handlers do nothing unless details were
 * enabled at construction. PressStart and PressEnd switch a click-highlight flag on and off. Click
 * opens the unit details panel using the ownership flag, the dismissal flag and the count stored
 * at construction.
 */
using System;
using EZData;
using UnityEngine;

public class ArmyUnit : DynamicControl {
    public enum UnitCounterType {
        Default,
        Near,
        Invisible
    }

    /// <summary>
    /// Kept so Click can later pass the unit's Id and Count to the details panel.
    /// </summary>
    private readonly ArmyBaseBlock.UnitData _unit;
    private readonly bool _showDetails;
    private readonly bool _isMyUnit;
    private readonly bool _isDismissal;

    private readonly Property<Texture2D> _privateTextureProperty = new Property<Texture2D>();

    public Property<Texture2D> TextureProperty { get { return _privateTextureProperty; } }

    public Texture2D Texture
    {
        get { return TextureProperty.GetValue(); }
        set { TextureProperty.SetValue(value); }
    }

    private readonly Property<string> _privateCountProperty = new Property<string>();

    public Property<string> CountProperty { get { return _privateCountProperty; } }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateCounterVisibleProperty = new Property<bool>();

    public Property<bool> CounterVisibleProperty { get { return _privateCounterVisibleProperty; } }

    public bool CounterVisible
    {
        get { return CounterVisibleProperty.GetValue(); }
        set { CounterVisibleProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();

    public Property<bool> ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }

    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }

    public ArmyUnit(ArmyBaseBlock.UnitData unit, UnitCounterType counterType = UnitCounterType.Default, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false) : base("Common/ArmyUnit") {
        _unit = unit;
        _showDetails = showDetails;
        _isMyUnit = isMyUnit;
        _isDismissal = isDismissal;

        // Only Invisible hides the counter; Near and Default both show it.
        CounterVisible = !(counterType == UnitCounterType.Invisible);

        // The text is computed even when the counter is hidden, so Count is always filled.
        Count = CountToString(counterType, unit.Count);

        // The icon comes from the game dictionary entry keyed by the unit's Id.
        DictionaryInfo.Unit unitInfo = Core.Game.Dictionary.Units[unit.Id];
        SetImage(TextureProperty, unitInfo.Icon);
    }

    public void PressStart() {
        if (!_showDetails) return;
        ClickEffectEnable = true;
    }

    public void PressEnd() {
        if (!_showDetails) return;
        ClickEffectEnable = false;
    }

    public void Click() {
        if (!_showDetails) return;
        // The count passed is the one captured at construction, not a value read again.
        PanelManager.OpenUnitDetails(Data.CityId, _unit.Id, _isMyUnit, isDismissal: _isDismissal, unitCount: _unit.Count);
    }

    private string CountToString(UnitCounterType counterType, int count) {
        switch (counterType) {
            // Near gives a rough amount: 99 shows the Little text and 100 shows the Many text.
            // Default and Invisible show "x" and the number with separators, so 1500 becomes "x"
            // followed by 1500 with its separator.
            case UnitCounterType.Near: return (count < 100) ? Language.CommandCenter_MarchMoreDetailed_Screen.Little : Language.CommandCenter_MarchMoreDetailed_Screen.Many;
            default: return "x" + Helper.FormatNumberWithSeparator(count);
        }
    }
}
