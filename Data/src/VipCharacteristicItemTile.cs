/// <summary>
/// Shows one VIP bonus as a tile and formats its value exactly as VipCharacteristicItem does, but
/// without a dark flag. The boost type is kept so that UpdateTile can later toggle the icon for the
/// three icon types.
/// </summary>
public class VipCharacteristicItemTile : DynamicControl
{
    /// <summary>
    /// Assigned only when data is non-null; after null data it stays at the enum's default value,
    /// which UpdateTile then switches on.
    /// </summary>
    private readonly Braredex.Vikings.Server.API.Dictionary.BoostType _boostType;
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsIconProperty = new EZData.Property<bool>();

    public VipCharacteristicItemTile(VipLevelBoostData data)
        : base("BuyVipAccount/CharacteristicItemTile")
    {
        // Null data cleans the control and leaves every property unset.
        if (data == null)
        {
            Clean();
            return;
        }

        _boostType = data.BoostType;

        DescriptionText = Language.Vip_Bonuses_Screen.BonusList[(int)_boostType];
        ValueText = string.Empty;
        IsIcon = false;

        // Icon types leave ValueText empty, and cooldown types show "+N", so 2 gives "+2". The
        // kill-brothers duration shows BoostValue/60 with the minute label, so 120 gives "2". Any
        // other type gives "+N%".
        switch (_boostType)
        {
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidBuildingsSpeedReduction:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidTroopsTrainingSpeed:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipRenamePlayerForFree:
                IsIcon = true;
                break;
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceUnitUpgrade:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceBuildingUpgrade:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceSpellCasting:
                ValueText = "+" + data.BoostValue;
                break;
            case Braredex.Vikings.Server.API.Dictionary.BoostType.IncreaseDurationDaysBonusKillBrothers:
                ValueText = (data.BoostValue / 60f) + " " + Language.Common.Timer_Minute;
                break;
            default:
                ValueText = "+" + data.BoostValue + "%";
                break;
        }
    }

    public EZData.Property<string> DescriptionTextProperty
    {
        get { return _privateDescriptionTextProperty; }
    }

    public string DescriptionText
    {
        get { return DescriptionTextProperty.GetValue(); }
        set { DescriptionTextProperty.SetValue(value); }
    }

    public EZData.Property<string> ValueTextProperty
    {
        get { return _privateValueTextProperty; }
    }

    public string ValueText
    {
        get { return ValueTextProperty.GetValue(); }
        set { ValueTextProperty.SetValue(value); }
    }

    public EZData.Property<bool> IsIconProperty
    {
        get { return _privateIsIconProperty; }
    }

    public bool IsIcon
    {
        get { return IsIconProperty.GetValue(); }
        set { IsIconProperty.SetValue(value); }
    }

    /// <summary>
    /// For the three icon types, true hides the icon and false shows it. Every other type ignores
    /// the call, so its ValueText stays as the constructor set it.
    /// </summary>
    public void UpdateTile(bool value)
    {
        switch (_boostType)
        {
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidBuildingsSpeedReduction:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidTroopsTrainingSpeed:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipRenamePlayerForFree:
                IsIcon = !value;
                break;
        }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 40, 0); }
    }
}
