/*
 * Shows the user's VIP status panel: a caption with an Active or Inactive state, a bonus caption
 * for the current level, a live remaining-time timer, and one characteristic row per boost of the
 * user's current level. CreateControls fills the texts through UpdateBlock, then builds the rows,
 * but only when the dictionary has an entry for the user's level Id. FrameUpdate refreshes the
 * timer each frame while the IsActive flag set by UpdateBlock is true, and OnActivateClick opens
 * the item panel for buying VIP status.
 */
using System.Collections.Generic;
using UnityEngine;

public class VipStatusBlock : DynamicControl
{
    private static Game Game { get { return Core.Game; } }

    /// <summary>
    ///     Gets/sets whether CaptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > CaptionTextProperty { get { return _privateCaptionTextProperty; } }
    private readonly EZData.Property< string > _privateCaptionTextProperty = new EZData.Property< string >();
    public string CaptionText { get {return CaptionTextProperty.GetValue();} set {CaptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether BonusCaptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > BonusCaptionTextProperty { get { return _privateBonusCaptionTextProperty; } }
    private readonly EZData.Property< string > _privateBonusCaptionTextProperty = new EZData.Property< string >();
    public string BonusCaptionText { get {return BonusCaptionTextProperty.GetValue();} set {BonusCaptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether VipCaptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > VipCaptionTextProperty { get { return _privateVipCaptionTextProperty; } }
    private readonly EZData.Property< string > _privateVipCaptionTextProperty = new EZData.Property< string >();
    public string VipCaptionText { get {return VipCaptionTextProperty.GetValue();} set {VipCaptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether VipStateTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > VipStateTextProperty { get { return _privateVipStateTextProperty; } }
    private readonly EZData.Property< string > _privateVipStateTextProperty = new EZData.Property< string >();
    public string VipStateText { get {return VipStateTextProperty.GetValue();} set {VipStateTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether ActivationButtonLabelTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > ActivationButtonLabelTextProperty { get { return _privateActivationButtonLabelTextProperty; } }
    private readonly EZData.Property< string > _privateActivationButtonLabelTextProperty = new EZData.Property< string >();
    public string ActivationButtonLabelText { get {return ActivationButtonLabelTextProperty.GetValue();} set {ActivationButtonLabelTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether TimerTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > TimerTextProperty { get { return _privateTimerTextProperty; } }
    private readonly EZData.Property< string > _privateTimerTextProperty = new EZData.Property< string >();
    public string TimerText { get {return TimerTextProperty.GetValue();} set {TimerTextProperty.SetValue( value );} }

    /// <summary>
    /// Rows created by CreateItems; they are filled once from CreateControls and are not rebuilt by
    /// UpdateBlock, so a later level change leaves the rows as they were.
    /// </summary>
    readonly List< VipCharacteristicItem > _items;

    /// <summary>
    ///     Gets/sets whether IsActiveProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsActiveProperty { get { return _privateIsActiveProperty; } }
    private readonly EZData.Property< bool > _privateIsActiveProperty = new EZData.Property< bool >();
    public bool IsActive { get {return IsActiveProperty.GetValue();} set {IsActiveProperty.SetValue( value );} }

    public VipStatusBlock() : base( prefabName: "BuyVipAccount/StatusBlock" )
    {
        _items = new List< VipCharacteristicItem >();
    }


    protected override Transform ContentTransform { get { return Instance.transform.Find( "Table" ); } }

    public override Point PreferableSize
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds( ContentTransform );
            // The fixed 234 is added before rounding: content 250.4 high gives RoundToInt(484.4) =
            // 484, so the size is 768 by 484.
            return new Point( 768, Mathf.RoundToInt( bounds.size.y + 234 ) );
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionText = Language.Vip_Dialog.Win_Name;


        // Sets the state, bonus and timer texts from the user's data; the button label is fixed
        // and is set after it.
        UpdateBlock();
        ActivationButtonLabelText   = Language.Common.Activate;

        // Rows are built only when the dictionary has the user's level Id as a key; otherwise the
        // table stays empty.
        if ( Game.Dictionary.VipLevels.ContainsKey( Game.User.VipStatusData.Id ))
        {
            CreateItems( Game.Dictionary.VipLevels[ Game.User.VipStatusData.Id ].Boosts );
        }
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // No timer refresh while the status is inactive; the value set by the last UpdateBlock
        // stays.
        if( !IsActive )
        {
            return;
        }

        // Each link of the chain is checked in order, so a missing game, user or status data skips
        // the refresh instead of throwing.
        if ( Game == null ) return;
        if ( Game.User == null ) return;
        if ( Game.User.VipStatusData == null ) return;

        TimerText = Helper.SecondsToString( Game.User.VipStatusData.RemainingTime, " " );
    }

    public void OnActivateClick()
    {
        PanelData panelData = new PanelData();
        // Opens the items panel filtered to VIP status items and passes along the user's current
        // city Id.
        panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.VipStatus);
        panelData.Set( "itemGroup", Braredex.Vikings.Server.API.Dictionary.ItemGroup.Food );
        panelData.Set( "captionName", Language.Items_Store_Dialog.WindowName );
        panelData.Set( "cityId", Game.User.CurrentCityId );
        PanelManager.Instance.OpenPanel( typeof( VipItemsPanel ), panelData);
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    void CreateItems ( Dictionary< Braredex.Vikings.Server.API.Dictionary.BoostType, VipLevelBoostData > boosts )
    {
        var index = 0;

        foreach( var i in boosts )
        {
            // Alternates the flag per row: index 0 gives false, 1 gives true and 2 gives false, so
            // every second row is marked.
            var even = index % 2 > 0;
            var item = new VipCharacteristicItem( i.Value, even );
            _items.Add( item );

            AddChild( item );
            ++index;
        }
    }

    public void UpdateBlock()
    {
        // Builds the colour-tagged state word: the Active text when the status is Active, and the
        // Inactive text for any other status.
        string state = Game.User.VipStatus == VipStatusType.Active ? "[ADFF40]" + Language.Vip_Dialog.Active + "[-]" : "[FF1301]" + Language.Vip_Dialog.Inactive + "[-]";
        
        VipCaptionText  = string.Format( "[FFE49C]" + Language.Vip_Dialog.VipStatus + "[-]", state );
        // This flag is what lets FrameUpdate tick the timer, so UpdateBlock must run again when
        // the status changes.
        IsActive        = Game.User.VipStatus == VipStatusType.Active;

        // The bonus caption's {0} receives the current level Id.
        BonusCaptionText  = string.Format(Language.Vip_Dialog.BonusesOfNLevel, Game.User.VipStatusData.Id);
        TimerText = Helper.SecondsToString( Game.User.VipStatusData.RemainingTime, " " );
    }
}
