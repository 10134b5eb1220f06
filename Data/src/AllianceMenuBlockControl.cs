/*
 * Builds one row of the alliance menu list: a block with a caption, an icon name, an integer menu
 * type and a counter. The constructor stores the type and the count. CreateControls later maps the
 * type to a localized caption and an icon name, so the type has to be known before the controls
 * are created. PressStart and PressEnd toggle a bound click-effect flag. A click raises Selected
 * with the stored type, which tells the listener which entry was chosen. Each visible value lives
 * in an EZData property that the prefab binds to.
 */
using System;

public class AllianceMenuBlockControl : DynamicControl
{
    /// <summary>
    /// Raised by Clicked with this block's Type. When no handler is attached, nothing is raised.
    /// </summary>
    public event ParameterHandler<int> Selected;

    /// <summary>
    /// Menu identifier, fixed at construction. It picks the caption and icon in CreateControls, and
    /// it is the value passed to Selected.
    /// </summary>
    public int Type { get; private set; }

    /// <summary>
    /// count defaults to 0, so a block built without it shows zero. The prefab parameter lets
    /// another layout reuse this class. Count is set here, but Caption and IconName are filled only
    /// when CreateControls runs.
    /// </summary>
    public AllianceMenuBlockControl(int menuListType, int count = 0, string prefab = "AlliancePanel/AllianceMenuBlockControl")
        : base(prefab)
    {
        Type = menuListType;
        Count = count;
    }

    /// <summary>
    /// Backing property for the row caption. The Caption wrapper below reads and writes it through
    /// GetValue and SetValue, so code can use a plain string while the UI binds to the property
    /// object.
    /// </summary>
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
    public EZData.Property<string> CaptionProperty
    {
        get
        {
            return _privateCaptionProperty;
        }
    }
    public string Caption
    {
        get
        {
            return CaptionProperty.GetValue();
        }
        set
        {
            CaptionProperty.SetValue(value);
        }
    }

    private readonly EZData.Property<string> _privateIconNameProperty = new EZData.Property<string>();
    public EZData.Property<string> IconNameProperty
    {
        get
        {
            return _privateIconNameProperty;
        }
    }
    public string IconName
    {
        get
        {
            return IconNameProperty.GetValue();
        }
        set
        {
            IconNameProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Counter shown on the block. UpdateCount rewrites it after construction: a block built with 0
    /// and then given UpdateCount(3) shows 3.
    /// </summary>
    private readonly EZData.Property<int> _privateCountProperty = new EZData.Property<int>();
    public EZData.Property<int> CountProperty
    {
        get
        {
            return _privateCountProperty;
        }
    }
    public int Count
    {
        get
        {
            return CountProperty.GetValue();
        }
        set
        {
            CountProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Pressed-state flag. PressStart sets it true and PressEnd sets it false, so it is true only
    /// between the two calls.
    /// </summary>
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
            return ClickEffectEnableProperty.GetValue();
        }
        set
        {
            ClickEffectEnableProperty.SetValue(value);
        }
    }

    /// <summary>
    /// The null check skips the call when nobody has subscribed to Selected.
    /// </summary>
    public void Clicked()
    {
        if (Selected != null)
        {
            Selected(Type);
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

    /// <summary>
    /// Fixed layout size of 740 by 98. The width matches the menu title control's 740.
    /// </summary>
    public override Point PreferableSize
    {
        get
        {
            return new Point(740, 98);
        }
    }

    public void UpdateCount(int count)
    {
        Count = count;
    }

    /// <summary>
    /// Base controls are created first, then Type chooses the caption and icon. The switch mixes
    /// store constants with alliance menu constants; because they are case labels in one switch,
    /// their values must all be distinct. A Type that matches no case leaves Caption and IconName
    /// untouched.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();
        switch (Type)
        {
            // Store-side entries: store, item catalogue and purchase history.
            case EnemyAllianceMenuListType.Store:
                Caption = Language.ClanStore_Dialog.Store;
                IconName = "icon_77_magazin";
                break;
            case EnemyAllianceMenuListType.ItemCatalogue:
                Caption = Language.ClanStore_Dialog.ItemCatalogue;
                IconName = "icon_78_catalog";
                break;
            case EnemyAllianceMenuListType.PurchaseHistory:
                Caption = Language.ClanStore_Dialog.ClanPurchaseHistory;
                IconName = "icon_79_history";
                break;

            // Entries of the alliance member menu.
            case AllianceMenuListType.AllianceWall:
                Caption = Language.Alliance_PlayerIn_Dialog.WallWithPosts;
                IconName = "icon_32_stena_klana";
                break;
            case AllianceMenuListType.AllianceStatistic:
                Caption = Language.Alliance_PlayerIn_Dialog.Statistics;
                IconName = "icon_33_statistiks";
                break;
            case AllianceMenuListType.OwnBattles:
                Caption = Language.Alliance_PlayerIn_Dialog.BattlesOfClanParticipants;
                IconName = "icon_34_bitva_klanov";
                break;
            case AllianceMenuListType.AllianceFoodHelp:
                Caption = Language.Alliance_PlayerIn_Dialog.HelpOfClanParticipants;
                IconName = "icon_61_help_resources";
                break;
            case AllianceMenuListType.WarBlock:
                Caption = Language.WarBloc_Dialog.Tab_Onslaughts;
                IconName = "icon_16_number_of_units_in_training";
                break;
            // AllianceStore reuses the Store icon but has its own caption.
            case AllianceMenuListType.AllianceStore:
                Caption = Language.ClanStore_Dialog.ClanStore;
                IconName = "icon_77_magazin";
                break;
            case AllianceMenuListType.MessageToAll:
                Caption = Language.Alliance_PlayerIn_Dialog.MessageToAllClanParticipants;
                IconName = "icon_35_sms_all";
                break;
            case AllianceMenuListType.LeaveAlliance:
                Caption = Language.Alliance_PlayerIn_Dialog.QuitClan;
                IconName = "icon_36_getout_klan";
                break;
            case AllianceMenuListType.EnlistInAlliance:
                Caption = Language.Alliance_PlayerIn_Dialog.EnlistmentToClan;
                IconName = "icon_42_priziv_v_alliance";
                break;
            case AllianceMenuListType.RequestForMembership:
                Caption = Language.Alliance_PlayerIn_Dialog.ApplicationsForMembership;
                IconName = "icon_37_zajavki_na_vstuplenie";
                break;
            case AllianceMenuListType.SendedInvitations:
                Caption = Language.Alliance_PlayerIn_Dialog.SentInvitations;
                IconName = "icon_38_otpravlennie_priglashenia";
                break;
            case AllianceMenuListType.ChangeName:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeName;
                IconName = "icon_39_izmenit_nazvanie";
                break;
            case AllianceMenuListType.ChangeEmblem:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeEmblem;
                IconName = "icon_40_izmenit_gerb";
                break;
            case AllianceMenuListType.ChangeDescription:
                Caption = Language.Alliance_PlayerIn_Dialog.ChangeDescription;
                IconName = "icon_41_izmenit_opisanie";
                break;
            case AllianceMenuListType.TransferPower:
                Caption = Language.Alliance_PlayerIn_Dialog.TransferPower;
                IconName = "icon_43_peredacha_liderstva";
                break;
            case AllianceMenuListType.RemoveAlliance:
                Caption = Language.Alliance_PlayerIn_Dialog.DisbandClan;
                IconName = "icon_44_rasformirovat_alliance";
                break;
        }
    }
}
