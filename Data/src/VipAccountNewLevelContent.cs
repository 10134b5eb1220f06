/*
 * Shows the screen for a newly reached VIP level. CreateControls fills the bound EZData texts
 * once, from localized strings and the current VIP status id. FrameUpdate rewrites the timer text
 * from the remaining VIP time on every frame. The IsAnimation flag, set in the constructor,
 * decides which of two bound close button objects CloseButtonGameObject returns. OnCloseClick goes
 * back and OnMoreClick opens the VIP info panel, each after a click sound.
 */
using UnityEngine;

class VipAccountNewLevelContent : DynamicControl
{
    private readonly EZData.Property<string> _privateYouReachedTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateNewLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateLevelTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateDescriptionTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateTimerTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateMoreButtonTextProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateCloseButtonTextProperty = new EZData.Property<string>();
    /// <summary>
    /// Both close button objects are held as bindable properties; CloseButtonGameObject hands out
    /// only one of them, chosen by IsAnimation.
    /// </summary>
    private readonly EZData.Property<GameObject> _privateAnimatedCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<GameObject> _privateStaticCloseButtonGameObjectProperty = new EZData.Property<GameObject>();
    private readonly EZData.Property<bool> _privateIsAnimationProperty = new EZData.Property<bool>();

	/// <summary>
	/// isAnimation defaults to false, so a plain construction selects the static close button.
	/// </summary>
	public VipAccountNewLevelContent(bool isAnimation = false)
        : base("BuyVipAccount/NewVipLevel")
    {
	    IsAnimation = isAnimation;
    }

    public EZData.Property<string> YouReachedTextProperty
    {
        get { return _privateYouReachedTextProperty; }
    }

    public string YouReachedText
    {
        get { return YouReachedTextProperty.GetValue(); }
        set { YouReachedTextProperty.SetValue(value); }
    }

    public EZData.Property<string> NewLevelTextProperty
    {
        get { return _privateNewLevelTextProperty; }
    }

    public string NewLevelText
    {
        get { return NewLevelTextProperty.GetValue(); }
        set { NewLevelTextProperty.SetValue(value); }
    }

    public EZData.Property<string> LevelTextProperty
    {
        get { return _privateLevelTextProperty; }
    }

    public string LevelText
    {
        get { return LevelTextProperty.GetValue(); }
        set { LevelTextProperty.SetValue(value); }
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

    public EZData.Property<string> TimerTextProperty
    {
        get { return _privateTimerTextProperty; }
    }

    public string TimerText
    {
        get { return TimerTextProperty.GetValue(); }
        set { TimerTextProperty.SetValue(value); }
    }

    public EZData.Property<string> MoreButtonTextProperty
    {
        get { return _privateMoreButtonTextProperty; }
    }

    public string MoreButtonText
    {
        get { return MoreButtonTextProperty.GetValue(); }
        set { MoreButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<string> CloseButtonTextProperty
    {
        get { return _privateCloseButtonTextProperty; }
    }

    public string CloseButtonText
    {
        get { return CloseButtonTextProperty.GetValue(); }
        set { CloseButtonTextProperty.SetValue(value); }
    }

    public EZData.Property<GameObject> AnimatedCloseButtonGameObjectProperty
    {
        get { return _privateAnimatedCloseButtonGameObjectProperty; }
    }

    public GameObject AnimatedCloseButtonGameObject
    {
        get { return AnimatedCloseButtonGameObjectProperty.GetValue(); }
        set { AnimatedCloseButtonGameObjectProperty.SetValue(value); }
    }

    public EZData.Property<GameObject> StaticCloseButtonGameObjectProperty
    {
        get { return _privateStaticCloseButtonGameObjectProperty; }
    }

    public GameObject StaticCloseButtonGameObject
    {
        get { return StaticCloseButtonGameObjectProperty.GetValue(); }
        set { StaticCloseButtonGameObjectProperty.SetValue(value); }
    }

    /// <summary>
    /// Read-only choice between the two button objects: IsAnimation true returns the animated one
    /// and false the static one, read at the moment of the call.
    /// </summary>
    public GameObject CloseButtonGameObject
    {
	    get
	    {
		    if (IsAnimation)
		    {
			    return AnimatedCloseButtonGameObject;
		    }
		    return StaticCloseButtonGameObject;
	    }
    }
	
    public EZData.Property<bool> IsAnimationProperty
    {
        get { return _privateIsAnimationProperty; }
    }

    public bool IsAnimation
    {
        get { return IsAnimationProperty.GetValue(); }
        set { IsAnimationProperty.SetValue(value); }
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        YouReachedText = Language.Vip_GettingNewLevel_Screen.YouReached;
        NewLevelText = Language.Vip_GettingNewLevel_Screen.NewVipLevel;
        // The level shown is the VIP status id as text, so id 3 gives "3".
        LevelText = Core.Game.User.VipStatusData.Id.ToString();
        // Takes LevelText as its format argument, so LevelText must be set first; a level of "3"
        // goes into the localized sentence at its placeholder.
        DescriptionText = string.Format(Language.Vip_GettingNewLevel_Screen.YouGetVipStatusOfNLevelAndCanUseCorrespondingBonusesDuring24hours, LevelText);
        MoreButtonText = Language.Common.Information;
        CloseButtonText = Language.Common.Close;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Recomputed every frame so the countdown follows RemainingTime; Helper.SecondsToString
        // gets a single space as its second argument.
        TimerText = Helper.SecondsToString(Core.Game.User.VipStatusData.RemainingTime, " ");
    }

    public void OnCloseClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", "");
        // Only plays the sound and goes back; no VIP state is touched.
        PanelManager.Back();
    }

    public void OnMoreClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base", "");
        // Opens VipAccountInfoPanel through PanelManager.Instance without calling Back first,
        // unlike OnCloseClick.
        PanelManager.Instance.OpenPanel(typeof(VipAccountInfoPanel));
    }
}
