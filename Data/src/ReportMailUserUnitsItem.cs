/*
 * Shows one unit cell of a battle report and binds a boolean to that cell's collider.
 * ReportMailUserUnitsItem takes a unit plus optional merged total and lost counts, where -1 means
 * use the unit's own, and CreateControls fills the bound Value text, ScrollValue bar, ExtendedView
 * and UnknownType flags and the icon. Alliance mails and other mails go through separate methods,
 * each of which first handles the cases where the total is hidden and shows lost over "?". A null
 * unit loads the empty prefab and sets no data.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Data;

public class ReportMailUserUnitsItem : ReportMailBattleBlock
{
    /// <summary>
    /// Cell height, used in PreferableSize.
    /// </summary>
    public const int HEIGHT = 166;

    private readonly Property<float> _privateScrollValueProperty = new Property<float>();
    private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
    private readonly Property<string> _privateValueProperty = new Property<string>();
    private readonly Property<bool> _privateExtendedViewProperty = new Property<bool>();
    private readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    private readonly Property<bool> _privateUnknownTypeProperty = new Property<bool>();
    private readonly UnitData _unit;
    private readonly bool _attacker;
    private readonly bool _unitViewIsSimple;
    private readonly int _unitTotal;
    private readonly int _unitLost;
    private readonly bool _isMyUnit;

    /// <summary>
    /// A null unit selects the "UserUnitsItemEmpty" prefab so padding cells can be created; -1 for
    /// total or lost means no merged count was given.
    /// </summary>
    public ReportMailUserUnitsItem(UnitData unit, bool attacker, bool unitViewIsSimple, int unitTotal = -1, int unitLost = -1,
        bool isMyUnit = false) : base(unit!=null?"UserUnitsItem":"UserUnitsItemEmpty")
    {
        _unit = unit;
        _attacker = attacker;
        _unitViewIsSimple = unitViewIsSimple;
        _unitTotal = unitTotal;
        _unitLost = unitLost;
        _isMyUnit = isMyUnit;
    }

    public Property<float> ScrollValueProperty
    {
        get
        {
            return _privateScrollValueProperty;
        }
    }

    public float ScrollValue
    {
        get
        {
            return ScrollValueProperty.GetValue();
        }
        set
        {
            ScrollValueProperty.SetValue(value);
        }
    }

    public Property<Texture2D> ImageProperty
    {
        get
        {
            return _privateImageProperty;
        }
    }

    public Texture2D Image
    {
        get
        {
            return ImageProperty.GetValue();
        }
        set
        {
            ImageProperty.SetValue(value);
        }
    }

    public Property<string> ValueProperty
    {
        get
        {
            return _privateValueProperty;
        }
    }

    public string Value
    {
        get
        {
            return ValueProperty.GetValue();
        }
        set
        {
            ValueProperty.SetValue(value);
        }
    }

    public Property<bool> ExtendedViewProperty
    {
        get
        {
            return _privateExtendedViewProperty;
        }
    }

    public bool ExtendedView
    {
        get
        {
            return ExtendedViewProperty.GetValue();
        }
        set
        {
            ExtendedViewProperty.SetValue(value);
        }
    }

    public Property<bool> ClickEffectEnableProperty
    {
        get
        {
            return _privateClickEffectEnableProperty;
        }
    }

    public bool ClickEffectEnable
    {
        get
        {
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    public Property<bool> UnknownTypeProperty
    {
        get
        {
            return _privateUnknownTypeProperty;
        }
    }

    public bool UnknownType
    {
        get
        {
            return UnknownTypeProperty.GetValue();
        }
        set
        {
            UnknownTypeProperty.SetValue(value);
        }
    }

    public void Click()
    {
		// Passes the remaining count; if both counts were left at -1, this is -1 - -1 = 0.
		PanelManager.OpenUnitDetails(Core.Game.User.CurrentCityId, _unit.Id, _isMyUnit, true, false, false, _unitTotal - _unitLost);
    }

    public void PressStart()
    {
        // PressStart and PressEnd bracket a press, so the click effect shows only while held.
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public override Point PreferableSize
    {
        get
        {
            // Fixed 114 by HEIGHT footprint for the row layout.
            return new Point(114, HEIGHT);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        // Empty cells stop after base setup, leaving every property at its default.
        if(_unit == null)
            return;

        if (Mail.IsAlliance)
        {
            AllianceBattleMail();
        }
        else
        {
            SimpleBattleMail();
        }

        SetImage(ImageProperty, _unit.Unit.Icon);

        Update();
    }

    private void AllianceBattleMail()
    {
        // Prefers the merged lost count and falls back to the unit's own when it is -1.
        var lost = _unitLost != -1 ? _unitLost : _unit.Lost;

        // Hidden-total case: lost is shown in an NGUI colour tag followed by "/?", and the bar
        // stays empty.
        if (Battle != null && (Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.Attack) && Battle.ResultType != BattleResultType.Victory && !_attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            // Set only when exactly zero losses were passed in; the -1 default leaves it false.
            UnknownType = _unitLost == 0;
            return;
        }
        // For overtakes, which side hides its total depends on whether the alliance mail goes to
        // the defending or the overtaking side.
        if (Battle != null && (Battle.Type == BattleMailType.Overtake || Battle.Type == BattleMailType.ArmyOvertake))
        {
            if (Mail.AllianceType == MessageType.ArmyOvertakeDefender || Mail.AllianceType == MessageType.OvertakeDefender)
            {
                if (Battle.ResultType != BattleResultType.Victory && !_attacker)
                {
                    Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
                    ScrollValue = 0;
                    UnknownType = _unitLost == 0;
                    return;
                }
            }
            else if (Mail.AllianceType == MessageType.ArmyOvertakeAttacker || Mail.AllianceType == MessageType.OvertakeAttacker)
            {
                if (Battle.ResultType != BattleResultType.Victory && _attacker)
                {
                    Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
                    ScrollValue = 0;
                    UnknownType = _unitLost == 0;
                    return;
                }
            }
        }
        if (Battle != null && Battle.Type == BattleMailType.AttackSucceeded && Battle.ResultType != BattleResultType.Victory && _attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            UnknownType = _unitLost == 0;
            return;
        }

        if (!_unitViewIsSimple)
        {
            ExtendedView = true;
            // This check tests _unit.Total, while the shown total falls back from _unitTotal
            // separately.
            var lost_ = (_unit.Total != -1 && _unitLost != -1) ? _unitLost : _unit.Lost;
            // Shows the remaining count: total 120 and lost 30 give 90, formatted with comma
            // separators.
            Value = Helper.FormatNumberWithSeparator((_unitTotal != -1 ? _unitTotal : _unit.Total) - lost_, 0, ",");
        }
        else
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/" + Helper.ConvertIntNumberToString(_unitTotal != -1 ? _unitTotal : _unit.Total) + "[-]";
            var lost_ = (_unit.Total != -1 && _unitLost != -1) ? _unitLost : _unit.Lost;
            // Bar fill is the lost share of the unit's own Total, for example 30 / 120 = 0.25; a
            // zero Total gives 0 rather than NaN or infinity.
            ScrollValue = _unit.Total > 0 ? lost_ / (float)_unit.Total : 0;
        }
    }

    private void SimpleBattleMail()
    {
        var lost = _unitLost != -1 ? _unitLost : _unit.Lost;
        if (Battle != null && (Battle.Type == BattleMailType.DefenseWin || Battle.Type == BattleMailType.Attack) && Battle.ResultType != BattleResultType.Victory && !_attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            // Uses <= 0, so the -1 default, meaning no count was passed, also marks the type
            // unknown.
            UnknownType = _unitLost <= 0;
            return;
        }
        if (Battle != null && Battle.Type == BattleMailType.Overtake && Battle.ResultType != BattleResultType.Victory && !_attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            UnknownType = _unitLost <= 0;
            return;
        }
        if (Battle != null && Battle.Type == BattleMailType.ArmyOvertake && Battle.ResultType != BattleResultType.Victory && !_attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            UnknownType = _unitLost <= 0;
            return;
        }
        // Unlike the alliance path, this also hides the total for the _attacker side on
        // DefenseLost.
        if (Battle != null && (Battle.Type == BattleMailType.AttackSucceeded || Battle.Type == BattleMailType.DefenseLost) && Battle.ResultType != BattleResultType.Victory && _attacker)
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/?[-]";
            ScrollValue = 0;
            UnknownType = _unitLost <= 0;
            return;
        }

        var lost_ = 0;

        if (!_unitViewIsSimple)
        {
            ExtendedView = true;
            lost_ = (_unit.Total != -1 && _unitLost != -1) ? _unitLost : _unit.Lost;
            Value = Helper.FormatNumberWithSeparator((_unitTotal != -1 ? _unitTotal : _unit.Total) - lost_, 0, ",");
        }
        else if (Mail.Type == MailType.Reinforce)
        {
            // Reinforce mails in the simple view show only an "x"-prefixed total, with no lost
            // count and no bar.
            ExtendedView = true;
            Value = "x" + Helper.FormatNumberWithSeparator(_unitTotal != -1 ? _unitTotal : _unit.Total, 0, ",");
        }
        else
        {
            Value = "[ff1c04]" + FormatLost(lost) + "[-][81c422]/" + Helper.ConvertIntNumberToString(_unitTotal != -1 ? _unitTotal : _unit.Total) + "[-]";
            lost_ = (_unit.Total != -1 && _unitLost != -1) ? _unitLost : _unit.Lost;
            ScrollValue = _unit.Total > 0 ? lost_ / (float)_unit.Total : 0;
        }
    }

    private string FormatLost(int lost)
    {
        // Up to 10000, lost keeps separator formatting; from 10001 it switches to
        // ConvertIntNumberToString.
        return lost <= 10000 ? Helper.FormatNumberWithSeparator(lost, 0, ",") : Helper.ConvertIntNumberToString(lost);
    }
}

/// <summary>
/// Enables or disables the game object's BoxCollider to follow the bound boolean, so the cell's
/// click area tracks the bound value.
/// </summary>
[Serializable]
public class ReportMailUserUnitsItemColliderBinding : NguiBooleanBinding
{
    public ReportMailUserUnitsItemColliderBinding()
    {
    }

    protected override void ApplyNewValue(bool newValue)
    {
        var box = gameObject.GetComponent<BoxCollider>();
        if (collider == null) return;
        box.enabled = newValue;
    }
}
