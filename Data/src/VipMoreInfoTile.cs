/*
 * Renders one expandable VIP level tile by comparing the user's VIP level Id and status with the
 * level number given at construction and exposing the result as bound flags and texts.
 * CreateControls fills the container with one child tile per boost of that level, so it must run
 * before OnClick, which walks that list. A click toggles IsShow, reports the new value through
 * ClickShowHandler and passes it to every child tile. FrameUpdate keeps the remaining-time text
 * current only while this tile's level is the user's active one.
 */
using System.Collections.Generic;
using UnityEngine;

internal class VipMoreInfoTile : DynamicControl
{
    /// <summary>
    /// Shorthand for the shared game state; every user and dictionary read in this class goes
    /// through it.
    /// </summary>
    private static Game Game { get { return Core.Game; } }

    /// <summary>
    ///     Gets/sets whether LevelTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelTextProperty { get { return _privateLevelTextProperty; } }
    private readonly EZData.Property< string > _privateLevelTextProperty = new EZData.Property< string >();
    public string LevelText { get {return LevelTextProperty.GetValue();} set {LevelTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NotEnoughtPointsTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > NotEnoughtPointsTextProperty { get { return _privateNotEnoughtPointsTextProperty; } }
    private readonly EZData.Property< string > _privateNotEnoughtPointsTextProperty = new EZData.Property< string >();
    public string NotEnoughtPointsText { get {return NotEnoughtPointsTextProperty.GetValue();} set {NotEnoughtPointsTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NotEnoughtPointsValueTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > NotEnoughtPointsValueTextProperty { get { return _privateNotEnoughtPointsValueTextProperty; } }
    private readonly EZData.Property< string > _privateNotEnoughtPointsValueTextProperty = new EZData.Property< string >();
    public string NotEnoughtPointsValueText { get {return NotEnoughtPointsValueTextProperty.GetValue();} set {NotEnoughtPointsValueTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsActivatedTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > IsActivatedTextProperty { get { return _privateIsActivatedTextProperty; } }
    private readonly EZData.Property< string > _privateIsActivatedTextProperty = new EZData.Property< string >();
    public string IsActivatedText { get {return IsActivatedTextProperty.GetValue();} set {IsActivatedTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether TimerTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > TimerTextProperty { get { return _privateTimerTextProperty; } }
    private readonly EZData.Property< string > _privateTimerTextProperty = new EZData.Property< string >();
    public string TimerText { get {return TimerTextProperty.GetValue();} set {TimerTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelValueTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelValueTextProperty { get { return _privateLevelValueTextProperty; } }
    private readonly EZData.Property< string > _privateLevelValueTextProperty = new EZData.Property< string >();
    public string LevelValueText { get {return LevelValueTextProperty.GetValue();} set {LevelValueTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsLessProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsLessProperty { get { return _privateIsLessProperty; } }
    private readonly EZData.Property< bool > _privateIsLessProperty = new EZData.Property< bool >();
    public bool IsLess { get {return IsLessProperty.GetValue();} set {IsLessProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsMoreProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsMoreProperty { get { return _privateIsMoreProperty; } }
    private readonly EZData.Property< bool > _privateIsMoreProperty = new EZData.Property< bool >();
    public bool IsMore { get {return IsMoreProperty.GetValue();} set {IsMoreProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsActiveProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsActiveProperty { get { return _privateIsActiveProperty; } }
    private readonly EZData.Property< bool > _privateIsActiveProperty = new EZData.Property< bool >();
    public bool IsActive { get {return IsActiveProperty.GetValue();} set {IsActiveProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsShowProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsShowProperty { get { return _privateIsShowProperty; } }
    private readonly EZData.Property< bool > _privateIsShowProperty = new EZData.Property< bool >();
    public bool IsShow { get {return IsShowProperty.GetValue();} set {IsShowProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether ClickEffectEnableProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > ClickEffectEnableProperty { get { return _privateClickEffectEnableProperty; } }
    private readonly EZData.Property< bool > _privateClickEffectEnableProperty = new EZData.Property< bool >();
    public bool ClickEffectEnable { get {return ClickEffectEnableProperty.GetValue();} set {ClickEffectEnableProperty.SetValue( value );} }

    /// <summary>
    /// Level number this tile describes; used as the key into Game.Dictionary.VipLevels and
    /// compared with the user's VIP level Id.
    /// </summary>
    readonly int _id;

    /// <summary>
    /// Child tiles, one per boost of level _id; null until CreateControls runs.
    /// </summary>
    List<VipCharacteristicItemTile> _tiles;

    /// <summary>
    /// Invoked by OnClick with the new IsShow value; it must be assigned before the first click,
    /// because invoking a null delegate throws.
    /// </summary>
    public ParameterHandler< bool > ClickShowHandler;

    /// <summary>
    /// The id must be a key of Game.Dictionary.VipLevels, because CreateControls indexes that
    /// dictionary with it directly.
    /// </summary>
    public VipMoreInfoTile ( int id ) : base( prefabName: "BuyVipAccount/MoreInfoTile" )
    {
        _id = id;
    }

    /// <summary>
    /// Child tiles are placed under the prefab's ItemsContainer, and PreferableSize measures that
    /// same transform.
    /// </summary>
    protected override Transform ContentTransform { get { return Instance.transform.Find( "ItemsContainer" ); } }

    public override Point PreferableSize
    {
        get
        {

            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds( ContentTransform );
            // Width is fixed and height follows the measured content plus 100 units: for content
            // 250.4 high, RoundToInt gives 250 and the size is 768 by 350.
            return new Point( 768, Mathf.RoundToInt( bounds.size.y ) + 100);
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        // The format's {0} receives the level number, so the tile for level 4 gets the localized
        // level caption filled with 4.
        LevelText = string.Format(Language.Vip_Bonuses_Screen.Level, _id);

        UpdateBlock();

        _tiles = new List< VipCharacteristicItemTile >();

        // Each boost value of this level becomes one child tile, created in the expanded state to
        // match IsShow starting as true.
        foreach( var item in Game.Dictionary.VipLevels[ _id ].Boosts )
        {
            var tile = new VipCharacteristicItemTile( item.Value );
            tile.UpdateTile( true );
            _tiles.Add( tile );
            AddChild( tile );
        }

        IsShow = true;
        Update();
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();

        // The timer is refreshed only while this tile is the user's active level; other tiles keep
        // whatever TimerText already held.
        if(IsActive && Game.User != null)
        {
            TimerText = Helper.SecondsToString( Game.User.VipStatusData.RemainingTime, " " );
        }
    }

    public void OnClick()
    {
        // The toggle happens first, so the handler and the children all receive the new state, not
        // the old one.
        IsShow = !IsShow;

        ClickShowHandler( IsShow );

        foreach( var tile in _tiles )
        {
            tile.UpdateTile( IsShow );
        }

        Update();
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// PressStart and PressEnd switch the bound click-effect flag on and off for the length of a
    /// press.
    /// </summary>
    public void PressStart()
    {
         ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    /// <summary>
    /// Recomputes the tile state from the user's level Id and VipStatus and can be called again
    /// after they change. The texts are written only in their matching state; otherwise they keep
    /// their earlier values.
    /// </summary>
    public void UpdateBlock()
    {
        // Example with user level 3: a tile for level 5 gets IsMore, and a tile for level 2 gets
        // IsLess. The level 3 tile gets IsActive if the status is Active, or IsLess if it is
        // InActive.
        IsMore      = Game.User.VipStatusData.Id <  _id;
        IsLess      = Game.User.VipStatusData.Id >  _id || ( Game.User.VipStatusData.Id == _id && Game.User.VipStatus == VipStatusType.InActive );
        IsActive    = Game.User.VipStatusData.Id == _id && Game.User.VipStatus == VipStatusType.Active;

        if( IsMore )
        {
            // Shows the points still missing for this level: the level's required Points minus the
            // user's VipPoints, so 5000 - 3200 gives 1800.
            NotEnoughtPointsText = string.Format( "[DCA563]" + Language.Vip_Bonuses_Screen.NotEnoughVipPoints + "[-]", "[FFE49C]" + Helper.FormatNumberWithSeparator( Game.Dictionary.VipLevels[ _id ].Points - Game.User.VipPoints, 0, " " ), 0, "," ) + "[-]";
        }

        if( IsActive )
        {
            IsActivatedText = Language.Vip_Bonuses_Screen.Activated;
        }

        LevelValueText = _id.ToString();
    }
}
