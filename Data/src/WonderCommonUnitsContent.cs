/*
 * A garrison-units content built on CommonUnitsContent that uses a fixed reinforcement-item
 * layout. It adds bindable caption, count, info and click-effect properties for that layout. The
 * texts for Info and TotalCaption are set right after the base controls are created. The count
 * properties are not set here and are left for other code to assign. A tap on the details area
 * raises ItemClicked, and the press start and end events switch the click effect on and off so the
 * layout can show a pressed state.
 */
using EZData;

public class WonderCommonUnitsContent : CommonUnitsContent
{
    public WonderCommonUnitsContent() : base("BuildingsPanel/CommandCenter/Garrisons/WolrWonderReinforceItem") { }

    /// <summary>
    /// Raised by DetailsClick, and only when it has subscribers.
    /// </summary>
    public event EmptyHandler ItemClicked;

    #region Binding properties

    private readonly EZData.Property<string> _privateTotalCaptionProperty = new EZData.Property<string>();

    public EZData.Property<string> TotalCaptionProperty
    {
        get
        {
            return _privateTotalCaptionProperty;
        }
    }

    public string TotalCaption
    {
        get
        {
            return this.TotalCaptionProperty.GetValue();
        }
        set
        {
            this.TotalCaptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateBattleUnitsCountProperty = new EZData.Property<string>();

    public EZData.Property<string> BattleUnitsCountProperty
    {
        get
        {
            return _privateBattleUnitsCountProperty;
        }
    }

    public string BattleUnitsCount
    {
        get
        {
            return this.BattleUnitsCountProperty.GetValue();
        }
        set
        {
            this.BattleUnitsCountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateSpyUnitsCountProperty = new EZData.Property<string>();

    public EZData.Property<string> SpyUnitsCountProperty
    {
        get
        {
            return _privateSpyUnitsCountProperty;
        }
    }

    public string SpyUnitsCount
    {
        get
        {
            return this.SpyUnitsCountProperty.GetValue();
        }
        set
        {
            this.SpyUnitsCountProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateInfoProperty = new EZData.Property<string>();

    public EZData.Property<string> InfoProperty
    {
        get
        {
            return _privateInfoProperty;
        }
    }

    public string Info
    {
        get
        {
            return this.InfoProperty.GetValue();
        }
        set
        {
            this.InfoProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<bool> _privateClickEffectEnableProperty = new EZData.Property<bool>();

    public EZData.Property<bool> ClickEffectEnableProperty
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
            return this.ClickEffectEnableProperty.GetValue();
        }
        set
        {
            this.ClickEffectEnableProperty.SetValue(value);
        }
    }
    #endregion

    #region Event handlers
    public void DetailsClick()
    {
        if (ItemClicked != null)
        {
            ItemClicked();
        }
    }

    public void PressStart()
    {
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }
    #endregion

    protected override void CreateControls()
    {
        // The base controls are built first, and the two localized texts are assigned after them.
        base.CreateControls();
        Info = Language.PlaceOfPower_Title_Dialog.AllOfYourClansmensTroopsGuardingPlaceOfPowerAreShownHere;
        TotalCaption = Language.PlaceOfPower_Title_Dialog.TotalTroopsGuardingPlaceOfPower;
    }
}
