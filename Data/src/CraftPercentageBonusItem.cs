/*
 * Shows one bonus row for a list of material boosts. CreateControls reads each boost into a
 * per-class value and sets the row name. ShowPercentegeValue writes each class value, scaled by
 * _count and by a progress percent, into six text labels. CraftPercentageBlock creates these rows
 * and calls ShowPercentegeValue during its count-up.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;
public class CraftPercentageBonusItem : DynamicControl
{
    /// <summary>
    /// Boost entries for this row; they are read only in CreateControls.
    /// </summary>
    private readonly List<MaterialBoost> _material;
    /// <summary>
    /// Per-class boost values; they stay zero until CreateControls assigns them, so labels written
    /// earlier show 0%.
    /// </summary>
    private double _usualPecent;
    private double _unusualPecent;
    private double _simplePecent;
    private double _magicPecent;
    private double _legendaryPecent;
    private double _epicPecent;
    /// <summary>
    /// Multiplier applied to every class value; CraftPercentageBlock passes 1.
    /// </summary>
    private int _count;
    private readonly EZData.Property<string> _privateSimplePercentProperty = new EZData.Property<string>();

    public EZData.Property<string> SimplePercentProperty
    {
        get
        {
            return _privateSimplePercentProperty;
        }
    }

    public string SimplePercent
    {
        get
        {
            return SimplePercentProperty.GetValue();
        }
        set
        {
            SimplePercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateUsualPercenProperty = new EZData.Property<string>();

    public EZData.Property<string> UsualPercenProperty
    {
        get
        {
            return _privateUsualPercenProperty;
        }
    }

    public string UsualPercen
    {
        get
        {
            return UsualPercenProperty.GetValue();
        }
        set
        {
            UsualPercenProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateUnusualPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> UnusualPercentProperty
    {
        get
        {
            return _privateUnusualPercentProperty;
        }
    }

    public string UnusualPercent
    {
        get
        {
            return UnusualPercentProperty.GetValue();
        }
        set
        {
            UnusualPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateMagicPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> MagicPercentProperty
    {
        get
        {
            return _privateMagicPercentProperty;
        }
    }

    public string MagicPercent
    {
        get
        {
            return MagicPercentProperty.GetValue();
        }
        set
        {
            MagicPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateLegendaryPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> LegendaryPercentProperty
    {
        get
        {
            return _privateLegendaryPercentProperty;
        }
    }

    public string LegendaryPercent
    {
        get
        {
            return LegendaryPercentProperty.GetValue();
        }
        set
        {
            LegendaryPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateEpicPercentProperty = new EZData.Property<string>();

    public EZData.Property<string> EpicPercentProperty
    {
        get
        {
            return _privateEpicPercentProperty;
        }
    }

    public string EpicPercent
    {
        get
        {
            return EpicPercentProperty.GetValue();
        }
        set
        {
            EpicPercentProperty.SetValue(value);
        }
    }
    private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();

    public EZData.Property<string> NameProperty
    {
        get
        {
            return _privateNameProperty;
        }
    }

    public string Name
    {
        get
        {
            return NameProperty.GetValue();
        }
        set
        {
            NameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Only stores the inputs; the values and the name are filled in CreateControls.
    /// </summary>
    public CraftPercentageBonusItem(List<MaterialBoost> materialBoost, int count)
        : base("BuildingsPanel/Blacksmith/Craft/CraftPercentageBonusItem")
    {
        _material = materialBoost;
        _count = count;
    }

    public void ShowPercentegeValue(double percent)
    {
        // Value times count, divided by 100, times progress, rounded to two decimals: value 12.5,
        // count 1 and progress 40 give 5%, and progress 100 shows the value itself.
        SimplePercent = Math.Round(((_simplePecent * _count) / 100 * (percent)), 2) + "%";
        UnusualPercent = Math.Round(((_unusualPecent * _count) / 100 * (percent)), 2) + "%";
        UsualPercen = Math.Round(((_usualPecent * _count) / 100 * (percent)), 2) + "%";
        MagicPercent = Math.Round(((_magicPecent * _count) / 100 * (percent)), 2) + "%";
        LegendaryPercent = Math.Round(((_legendaryPecent * _count) / 100 * (percent)), 2) + "%";
        EpicPercent = Math.Round(((_epicPecent * _count) / 100 * percent), 2) + "%";
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        foreach (var materialBoost in _material)
        {
            // Name is overwritten on every pass, so the row shows the name for the last boost's
            // Type.
            Name = (string)Language.Forge_Dialog.BonusesOfMaterialsForCraft[(int)materialBoost.Type];
            // Each boost sets the value of its own class. A later boost of the same class replaces
            // an earlier one, and a class with no boost keeps 0.
            switch (materialBoost.ClassType)
            {
                case MaterialClassType.Simple:
                    _simplePecent = materialBoost.Value;
                    break;
                case MaterialClassType.Usual:
                    _usualPecent = materialBoost.Value;
                    break;
                case MaterialClassType.Unusual:
                    _unusualPecent = materialBoost.Value;
                    break;
                case MaterialClassType.Magic:
                    _magicPecent = materialBoost.Value;
                    break;
                case MaterialClassType.Legendary:
                    _legendaryPecent = materialBoost.Value;
                    break;
                case MaterialClassType.Epic:
                    _epicPecent = materialBoost.Value;
                    break;
            }
        }
    }
}
