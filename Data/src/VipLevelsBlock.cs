using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top block of the premium membership screen: a ten-level slider with current and next level
/// markers, points progress and buttons to the shop and the bonus list.
/// </summary>
public class VipLevelsBlock : DynamicControl
{
    private static Game Game { get { return Core.Game; } }

    /// <summary>
    /// One slider segment, about one ninth of the bar, because ten levels leave nine gaps between
    /// level 1 and level 10. For example, level 4 puts the thumb at 0.111111 * 3 = 0.333.
    /// </summary>
    private const float SLIDER_STEP = 0.111111f;

    /// <summary>
    ///     Gets/sets whether CaptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > CaptionTextProperty { get { return _privateCaptionTextProperty; } }
    private readonly EZData.Property< string > _privateCaptionTextProperty = new EZData.Property< string >();
    public string CaptionText { get {return CaptionTextProperty.GetValue();} set {CaptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay1TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay1TextProperty { get { return _privateLevelDay1TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay1TextProperty = new EZData.Property< string >();
    public string LevelDay1Text { get {return LevelDay1TextProperty.GetValue();} set {LevelDay1TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay2TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay2TextProperty { get { return _privateLevelDay2TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay2TextProperty = new EZData.Property< string >();
    public string LevelDay2Text { get {return LevelDay2TextProperty.GetValue();} set {LevelDay2TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay3TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay3TextProperty { get { return _privateLevelDay3TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay3TextProperty = new EZData.Property< string >();
    public string LevelDay3Text { get {return LevelDay3TextProperty.GetValue();} set {LevelDay3TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay4TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay4TextProperty { get { return _privateLevelDay4TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay4TextProperty = new EZData.Property< string >();
    public string LevelDay4Text { get {return LevelDay4TextProperty.GetValue();} set {LevelDay4TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay5TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay5TextProperty { get { return _privateLevelDay5TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay5TextProperty = new EZData.Property< string >();
    public string LevelDay5Text { get {return LevelDay5TextProperty.GetValue();} set {LevelDay5TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay6TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay6TextProperty { get { return _privateLevelDay6TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay6TextProperty = new EZData.Property< string >();
    public string LevelDay6Text { get {return LevelDay6TextProperty.GetValue();} set {LevelDay6TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay7TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay7TextProperty { get { return _privateLevelDay7TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay7TextProperty = new EZData.Property< string >();
    public string LevelDay7Text { get {return LevelDay7TextProperty.GetValue();} set {LevelDay7TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay8TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay8TextProperty { get { return _privateLevelDay8TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay8TextProperty = new EZData.Property< string >();
    public string LevelDay8Text { get {return LevelDay8TextProperty.GetValue();} set {LevelDay8TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay9TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay9TextProperty { get { return _privateLevelDay9TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay9TextProperty = new EZData.Property< string >();
    public string LevelDay9Text { get {return LevelDay9TextProperty.GetValue();} set {LevelDay9TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether LevelDay10TextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > LevelDay10TextProperty { get { return _privateLevelDay10TextProperty; } }
    private readonly EZData.Property< string > _privateLevelDay10TextProperty = new EZData.Property< string >();
    public string LevelDay10Text { get {return LevelDay10TextProperty.GetValue();} set {LevelDay10TextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether CurrentLevelCaptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > CurrentLevelCaptionTextProperty { get { return _privateCurrentLevelCaptionTextProperty; } }
    private readonly EZData.Property< string > _privateCurrentLevelCaptionTextProperty = new EZData.Property< string >();
    public string CurrentLevelCaptionText { get {return CurrentLevelCaptionTextProperty.GetValue();} set {CurrentLevelCaptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether CurrentLevelValueTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > CurrentLevelValueTextProperty { get { return _privateCurrentLevelValueTextProperty; } }
    private readonly EZData.Property< string > _privateCurrentLevelValueTextProperty = new EZData.Property< string >();
    public string CurrentLevelValueText { get {return CurrentLevelValueTextProperty.GetValue();} set {CurrentLevelValueTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NextLevelDescriptionTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > NextLevelDescriptionTextProperty { get { return _privateNextLevelDescriptionTextProperty; } }
    private readonly EZData.Property< string > _privateNextLevelDescriptionTextProperty = new EZData.Property< string >();
    public string NextLevelDescriptionText { get {return NextLevelDescriptionTextProperty.GetValue();} set {NextLevelDescriptionTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NextLevelPointsValueTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > NextLevelPointsValueTextProperty { get { return _privateNextLevelPointsValueTextProperty; } }
    private readonly EZData.Property< string > _privateNextLevelPointsValueTextProperty = new EZData.Property< string >();
    public string NextLevelPointsValueText { get {return NextLevelPointsValueTextProperty.GetValue();} set {NextLevelPointsValueTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether CurrentLevelTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > CurrentLevelTextProperty { get { return _privateCurrentLevelTextProperty; } }
    private readonly EZData.Property< string > _privateCurrentLevelTextProperty = new EZData.Property< string >();
    public string CurrentLevelText { get {return CurrentLevelTextProperty.GetValue();} set {CurrentLevelTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NextLevelTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > NextLevelTextProperty { get { return _privateNextLevelTextProperty; } }
    private readonly EZData.Property< string > _privateNextLevelTextProperty = new EZData.Property< string >();
    public string NextLevelText { get {return NextLevelTextProperty.GetValue();} set {NextLevelTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether PointsValueTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > PointsValueTextProperty { get { return _privatePointsValueTextProperty; } }
    private readonly EZData.Property< string > _privatePointsValueTextProperty = new EZData.Property< string >();
    public string PointsValueText { get {return PointsValueTextProperty.GetValue();} set {PointsValueTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether ThumbTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > ThumbTextProperty { get { return _privateThumbTextProperty; } }
    private readonly EZData.Property< string > _privateThumbTextProperty = new EZData.Property< string >();
    public string ThumbText { get {return ThumbTextProperty.GetValue();} set {ThumbTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether GetPointsButtonTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > GetPointsButtonTextProperty { get { return _privateGetPointsButtonTextProperty; } }
    private readonly EZData.Property< string > _privateGetPointsButtonTextProperty = new EZData.Property< string >();
    public string GetPointsButtonText { get {return GetPointsButtonTextProperty.GetValue();} set {GetPointsButtonTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether BonusButtonTextProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< string > BonusButtonTextProperty { get { return _privateBonusButtonTextProperty; } }
    private readonly EZData.Property< string > _privateBonusButtonTextProperty = new EZData.Property< string >();
    public string BonusButtonText { get {return BonusButtonTextProperty.GetValue();} set {BonusButtonTextProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether ForegroundValueProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< float > ForegroundValueProperty { get { return _privateForegroundValueProperty; } }
    private readonly EZData.Property< float > _privateForegroundValueProperty = new EZData.Property< float >();
    public float ForegroundValue { get {return ForegroundValueProperty.GetValue();} set {ForegroundValueProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether ThumbValueProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< float > ThumbValueProperty { get { return _privateThumbValueProperty; } }
    private readonly EZData.Property< float > _privateThumbValueProperty = new EZData.Property< float >();
    public float ThumbValue { get {return ThumbValueProperty.GetValue();} set {ThumbValueProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether CurrentIsActiveProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > CurrentIsActiveProperty { get { return _privateCurrentIsActiveProperty; } }
    private readonly EZData.Property< bool > _privateCurrentIsActiveProperty = new EZData.Property< bool >();
    public bool CurrentIsActive { get {return CurrentIsActiveProperty.GetValue();} set {CurrentIsActiveProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether NextIsActiveProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > NextIsActiveProperty { get { return _privateNextIsActiveProperty; } }
    private readonly EZData.Property< bool > _privateNextIsActiveProperty = new EZData.Property< bool >();
    public bool NextIsActive { get {return NextIsActiveProperty.GetValue();} set {NextIsActiveProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether PointsValueProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< float > PointsValueProperty { get { return _privatePointsValueProperty; } }
    private readonly EZData.Property< float > _privatePointsValueProperty = new EZData.Property< float >();
    public float PointsValue { get {return PointsValueProperty.GetValue();} set {PointsValueProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether StepsValueProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< float > StepsValueProperty { get { return _privateStepsValueProperty; } }
    private readonly EZData.Property< float > _privateStepsValueProperty = new EZData.Property< float >();
    public float StepsValue { get {return StepsValueProperty.GetValue();} set {StepsValueProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsActiveProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsActiveProperty { get { return _privateIsActiveProperty; } }
    private readonly EZData.Property< bool > _privateIsActiveProperty = new EZData.Property< bool >();
    public bool IsActive { get {return IsActiveProperty.GetValue();} set {IsActiveProperty.SetValue( value );} }

    /// <summary>
    ///     Gets/sets whether IsMaxLevelProperty is bound to some source of data.
    /// </summary>
    public EZData.Property< bool > IsMaxLevelProperty { get { return _privateIsMaxLevelProperty; } }
    private readonly EZData.Property< bool > _privateIsMaxLevelProperty = new EZData.Property< bool >();
    public bool IsMaxLevel { get {return IsMaxLevelProperty.GetValue();} set {IsMaxLevelProperty.SetValue( value );} }

    /// <summary>
    /// The prefab path must match a prefab in the project, or the block cannot be built.
    /// </summary>
    public VipLevelsBlock () : base( prefabName: "BuyVipAccount/LevelsBlock" ) {}

    /// <summary>
    /// Fixed size, so the layout does not depend on the size of the bound content.
    /// </summary>
    public override Point PreferableSize { get { return new Point( 768, 413 ); } }

    /// <summary>
    /// Fills the static captions and the ten level labels once, then computes the dynamic state
    /// from the current user data.
    /// </summary>
    protected override void CreateControls()
    {
        base.CreateControls();

        CaptionText = Language.Vip_Dialog.VipLevels;
        GetPointsButtonText = Language.Common.GetPoints;
        BonusButtonText = Language.Vip_Bonuses_Screen.Win_Name;

        // The level labels are plain numbers set once. They match the ten slider positions that
        // SLIDER_STEP assumes.
        LevelDay1Text = "1";
        LevelDay2Text = "2";
        LevelDay3Text = "3";
        LevelDay4Text = "4";
        LevelDay5Text = "5";
        LevelDay6Text = "6";
        LevelDay7Text = "7";
        LevelDay8Text = "8";
        LevelDay9Text = "9";
        LevelDay10Text = "10";

        // Runs last so the dynamic fields are set after base.CreateControls has built the
        // controls.
        UpdateBlock();
    }

    /// <summary>
    /// Opens the item panel for buying premium points in the user's current city. The keys passed
    /// in panelData are the ones VipItemsPanel reads, so renaming them breaks the panel.
    /// </summary>
    public void OnPointsClick()
    {
        PanelData panelData = new PanelData();
        panelData.Set("itemType", Braredex.Vikings.Server.API.Dictionary.ItemType.VipPoint);
        panelData.Set( "itemGroup", Braredex.Vikings.Server.API.Dictionary.ItemGroup.Food );
        panelData.Set( "captionName", Language.Vip_Dialog.Connected_Win_Name_PurchaseVipPoints );
        panelData.Set( "cityId", Game.User.CurrentCityId );
        PanelManager.Instance.OpenPanel( typeof( VipItemsPanel ), panelData );
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Opens the full list of bonuses for every level.
    /// </summary>
    public void OnBonusClick()
    {
        PanelManager.Instance.OpenPanel( typeof( VipAccountInfoPanel ) );
        SoundManager.Instance.PlaySoundByName("click_base");
    }

    /// <summary>
    /// Recomputes all level-dependent fields from Game.User. Call it again whenever the premium
    /// level, points or status change, because nothing here refreshes by itself.
    /// </summary>
    public void UpdateBlock()
    {
        int level = Game.User.VipStatusData.Id;
        // Next level is capped at 10, so at the maximum level "next" equals the current level and
        // the dictionary lookup still finds an entry.
        int next = Game.User.VipStatusData.Id < 10 ? level + 1 : 10;

        // The square-bracket hex codes are NGUI color tags, and "[-]" closes the most recent one.
        CurrentLevelCaptionText = string.Format( "[E4BB5A]" + Language.Vip_Dialog.CurrentVipLevel + "[-]", "[FFE49C]" + level + "[-]");

        // Below the maximum level, the view shows progress toward the next level. At level 10
        // there is nothing further, so it shows the level 10 threshold instead.
        if( level < 10 )
        {
            // Reads as "have/need". For example, 1,250 points with a next-level threshold of 2,000
            // gives "1,250/2,000".
            PointsValueText = Helper.FormatNumberWithSeparator(Game.User.VipPoints, 0, ",") + "/" + Helper.FormatNumberWithSeparator(Game.Dictionary.VipLevels[ next ].Points, 0, ",");
            // Points still missing are the next threshold minus current points. With the numbers
            // above that is 750.
            NextLevelDescriptionText = string.Format("[2F1E11]" + Language.Vip_Dialog.YouNeedVipPointsToGetNextLevel + "[-]", "[FFE49C]" + Helper.FormatNumberWithSeparator(Game.Dictionary.VipLevels[next].Points - Game.User.VipPoints,0,",") + "[-]");
        }
        else
        {
            PointsValueText = Helper.FormatNumberWithSeparator(Game.Dictionary.VipLevels[ 10 ].Points, 0, ",");
            NextLevelDescriptionText = "[FFE49C]" + Language.Vip_Dialog.ReachedMaxLevelOfVip + "[-]";
        }

        IsMaxLevel = level == 10;
        // Fraction of the way through the current segment, used both as a bound value and to place
        // the filled part of the bar.
        PointsValue = DataHelper.GetPositionOnCurrentVipSlider(next);
        // The fill covers the completed segments plus part of the current one. For example, level
        // 3 at half progress gives 0.111111 * 2 + 0.111111 * 0.5 ≈ 0.278.
        ForegroundValue = SLIDER_STEP * (level - 1) + SLIDER_STEP * PointsValue;
        // The thumb sits on the current level's point, with no partial progress added. At level 1
        // this is 0.
        ThumbValue = SLIDER_STEP * (level - 1);
        // The left marker stops at 9 so that at level 10 the pair still reads "9" and "10" instead
        // of repeating one number.
        int currentNumber = Game.User.VipStatusData.Id < 10 ? Game.User.VipStatusData.Id : 9;

        CurrentLevelText = currentNumber.ToString();
        ThumbText = level.ToString();
        NextLevelText = next.ToString();

        // A marker is lit only when it shows the user's own level and the status is active. At
        // level 10 this lights the right marker rather than the left one.
        CurrentIsActive = currentNumber == Game.User.VipStatusData.Id && Game.User.VipStatus == VipStatusType.Active;
        NextIsActive = next == Game.User.VipStatusData.Id && Game.User.VipStatus == VipStatusType.Active;
    }
}
