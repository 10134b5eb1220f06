/// <summary>
/// Shows one VIP bonus row. The constructor turns a VipLevelBoostData into a description chosen by
/// boost type, either a value text or an icon flag, and a dark flag, all held in bound EZData
/// properties.
/// </summary>
class VipCharacteristicItem : DynamicControl
{
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateValueTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateIsDarkProperty = new EZData.Property<bool>();
    private readonly EZData.Property<bool> _privateIsIconProperty = new EZData.Property<bool>();
    
    public VipCharacteristicItem(VipLevelBoostData data, bool isDark)
        : base("BuyVipAccount/CharacteristicItem")
    {
        // With null data, Clean is called and the constructor returns, so no property is set,
        // IsDark included.
        if (data == null)
        {
            Clean();
            return;
        }
        // BonusList is indexed by the boost type's integer value, so it needs an entry for every
        // value that can arrive.
        DescriptionText = Language.Vip_Bonuses_Screen.BonusList[(int)data.BoostType];
        ValueText = string.Empty;
        IsIcon = false;
        switch (data.BoostType)
        {
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidBuildingsSpeedReduction:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.PaidTroopsTrainingSpeed:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.VipRenamePlayerForFree:
                // These three types show an icon instead of a number, and their ValueText stays
                // empty.
                IsIcon = true;
                break;
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceUnitUpgrade:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceBuildingUpgrade:
            case Braredex.Vikings.Server.API.Dictionary.BoostType.CooldownToleranceSpellCasting:
                // A plain count with a plus sign: BoostValue 2 gives "+2".
                ValueText = "+" + data.BoostValue;
                break;
            case Braredex.Vikings.Server.API.Dictionary.BoostType.IncreaseDurationDaysBonusKillBrothers:
                // BoostValue is divided by 60 as a float, then a space and the minute label are
                // appended; 90 gives "1.5" before the label.
                ValueText = (data.BoostValue / 60f) + " " + Language.Common.Timer_Minute;
                break;
            default:
                // All other types read as percentages: 15 gives "+15%".
                ValueText = "+" + data.BoostValue + "%";
                break;
        }
        // Set after the switch, and it comes from the caller, not from the data.
        IsDark = isDark;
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

    public EZData.Property<bool> IsDarkProperty
    {
        get { return _privateIsDarkProperty; }
    }

    public bool IsDark
    {
        get { return IsDarkProperty.GetValue(); }
        set { IsDarkProperty.SetValue(value); }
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

    public override Point PreferableSize
    {
        // Rows have a fixed height of 36, against 40 for VipCharacteristicItemTile.
        get { return new Point(768, 36, 0); }
    }
}
