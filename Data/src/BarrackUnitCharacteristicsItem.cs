/*
 * Builds one row of a unit's characteristics from three unit types given at construction. The
 * strong and weak types become icon and text properties bound to the row's prefab. The unit's own
 * type is only kept for the UnitType property. All values are set once in CreateControls and do
 * not change afterwards.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

/// <summary>
/// One row of the unit characteristics: a unit type this unit is strong against and one it is weak
/// against, each with the type's icon and localized name.
/// </summary>
public class BarrackUnitCharacteristicsItem : DynamicControl
{
    /// <summary>
    /// Not used for display; it is only returned by UnitType.
    /// </summary>
    private readonly UnitType _unitType;
    private readonly UnitType _strength;
    private readonly UnitType _weakness;
    private readonly Property<string> _privateStrengthIconProperty = new Property<string>();
    private readonly Property<string> _privateStrengthTextProperty = new Property<string>();
    private readonly Property<string> _privateWeaknessIconProperty = new Property<string>();
    private readonly Property<string> _privateWeaknessTextProperty = new Property<string>();

    public BarrackUnitCharacteristicsItem(UnitType unitType, UnitType strength, UnitType weakness)
        : base("BuildingsPanel/Barrack/Unit/BarrackUnitCharacteristicsItem")
    {
        _unitType = unitType;
        _strength = strength;
        _weakness = weakness;
    }

    public Property<string> StrengthIconProperty { get { return _privateStrengthIconProperty; } }
    public string StrengthIcon { get { return StrengthIconProperty.GetValue(); } set { StrengthIconProperty.SetValue(value); } }

    public Property<string> StrengthTextProperty { get { return _privateStrengthTextProperty; } }
    public string StrengthText { get { return StrengthTextProperty.GetValue(); } set { StrengthTextProperty.SetValue(value); } }

    public Property<string> WeaknessIconProperty { get { return _privateWeaknessIconProperty; } }
    public string WeaknessIcon { get { return WeaknessIconProperty.GetValue(); } set { WeaknessIconProperty.SetValue(value); } }

    public Property<string> WeaknessTextProperty { get { return _privateWeaknessTextProperty; } }
    public string WeaknessText { get { return WeaknessTextProperty.GetValue(); } set { WeaknessTextProperty.SetValue(value); } }

    public UnitType UnitType
    {
        get { return _unitType; }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        StrengthIcon = GetTypeIcon(_strength);
        // The localized UnitTypes list is indexed by the enum's integer value, so its order must
        // follow UnitType.
        StrengthText = (string)Language.Units_Dialog.UnitTypes[(int)_strength];
        WeaknessIcon = GetTypeIcon(_weakness);
        WeaknessText = (string)Language.Units_Dialog.UnitTypes[(int)_weakness];
    }

    /// <summary>
    /// Same sprite names as the type icon of the characteristics block.
    /// </summary>
    private static string GetTypeIcon(UnitType type)
    {
        // A type that is not listed here gives null, so the row gets no sprite name for it.
        switch (type)
        {
            case UnitType.Archer:
                return "Archers";
            case UnitType.Cavalry:
                return "Cavalry";
            case UnitType.Infantry:
                return "Infantry";
            case UnitType.Siege:
                return "Siege";
            case UnitType.Scout:
                return "Scout";
            case UnitType.Killer:
                return "Killer";
        }
        return null;
    }
}
