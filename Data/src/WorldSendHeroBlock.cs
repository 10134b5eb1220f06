/*
 * Lets the player decide whether the hero of the city in Data leads the march. CreateControls
 * fills name, level, description and image from that city's hero. It treats the hero as busy
 * whenever its state is not Active and by default sends the hero only when it is free. It then
 * subscribes to the hero's state change event, which Clean removes again. Every change of the
 * choice goes through ToggleSendHero, which sets SendHero and its inverse EffectEnable, plays a
 * click and raises Changed with the new choice.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class WorldSendHeroBlock : DynamicControl
{
    #region Events

    public event ParameterHandler<bool> Changed;

    #endregion

    /// <summary>
    /// Cached in CreateControls so Clean unsubscribes from the same hero it subscribed to; Clean
    /// needs CreateControls to have run first.
    /// </summary>
    CityData _city;
    #region Properties

    readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
    public EZData.Property<string> NameProperty { get { return _privateNameProperty; } }
    public string Name
    {
        get { return NameProperty.GetValue(); }
        set { NameProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateLevelProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelProperty { get { return _privateLevelProperty; } }
    public string Level
    {
        get { return LevelProperty.GetValue(); }
        set { LevelProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateLevelValueProperty = new EZData.Property<string>();
    public EZData.Property<string> LevelValueProperty { get { return _privateLevelValueProperty; } }
    public string LevelValue
    {
        get { return LevelValueProperty.GetValue(); }
        set { LevelValueProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateHeroBusyProperty = new EZData.Property<bool>();
    public EZData.Property<bool> HeroBusyProperty { get { return _privateHeroBusyProperty; } }
    public bool HeroBusy
    {
        get { return HeroBusyProperty.GetValue(); }
        set { HeroBusyProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateSendHeroProperty = new EZData.Property<bool>();
    public EZData.Property<bool> SendHeroProperty { get { return _privateSendHeroProperty; } }
    public bool SendHero
    {
        get { return SendHeroProperty.GetValue(); }
        set { SendHeroProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> DecriptionProperty { get { return _privateDescriptionProperty; } }
    public string Description
    {
        get { return DecriptionProperty.GetValue(); }
        set { DecriptionProperty.SetValue(value); }
    }

    readonly EZData.Property<string> _privateHeroBusyTextProperty = new EZData.Property<string>();
    public EZData.Property<string> HeroBusyTextProperty { get { return _privateHeroBusyTextProperty; } }
    public string HeroBusyText
    {
        get { return HeroBusyTextProperty.GetValue(); }
        set { HeroBusyTextProperty.SetValue(value); }
    }

    readonly EZData.Property<bool> _privateEffectEnableProperty = new EZData.Property<bool>();
    public EZData.Property<bool> EffectEnableProperty { get { return _privateEffectEnableProperty; } }
    public bool EffectEnable
    {
        get { return EffectEnableProperty.GetValue(); }
        set { EffectEnableProperty.SetValue(value); }
    }

    readonly EZData.Property<Texture2D> _privateHeroImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> HeroImageProperty { get { return _privateHeroImageProperty; } }
    public Texture2D HeroImage
    {
        get { return HeroImageProperty.GetValue(); }
        set { HeroImageProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// Constructor.
    /// </summary>
    public WorldSendHeroBlock()
        : base("World/SendHeroBlock")
    {
    }

    /// <summary>
    /// Calls, when a send button clicked.
    /// </summary>
    public void SendClick()
    {
        // Clicks on a busy hero are ignored, so it can't be switched on while marching.
        if(HeroBusy) return;
        ToggleSendHero(!SendHero);
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _city = Core.Game.User.GetCity(Data.CityId);
        Name = _city.Hero.Name;
        Description = Language.Attack_Dialog.ArmyLedByHeroReceivesAdditionalBonuses;
        // The level number gets a color tag in front of it.
        Level = "[FFF5BB]" + _city.Hero.Level;
        HeroBusyText = Language.Attack_Dialog.YourHeroIsOnMarchAndCantLeadThisTroop;
        HeroBusy = _city.Hero.State != HeroStateType.Active;
        ToggleSendHero(!HeroBusy);
        // The icon uses the skin of the current city's hero, which is looked up separately from
        // _city.
        SetImage(HeroImageProperty, Core.Game.Dictionary.HeroSkins[Core.Game.User.CurrentCity.Hero.SkinId].Icon);
        // ToggleSendHero above has already raised Changed, so listeners get the initial choice
        // twice.
        if(Changed != null) Changed(SendHero);
        // Subscribed only after the initial state is set, so the handler never runs before the
        // fields are filled.
        _city.Hero.HeroStateChangeEvent += HeroOnHeroStateChangeHandler;
    }

    public override void Clean()
    {
        _city.Hero.HeroStateChangeEvent -= HeroOnHeroStateChangeHandler;
        base.Clean();
    }

    public void ToggleSendHero(bool send)
    {
        SendHero = send;
        // EffectEnable is always the opposite of SendHero.
        EffectEnable = !send;
        // The click sound also plays when the choice is set by CreateControls or by a hero state
        // change, not just on user clicks.
        SoundManager.Instance.PlaySoundByName("click_base");
        if(Changed != null) Changed(send);
    }

    private void HeroOnHeroStateChangeHandler(HeroStateType heroStateType)
    {
        // Any hero state change resets the choice: a free hero is sent and a busy one is not,
        // overriding what the player picked earlier.
        HeroBusy = _city.Hero.State != HeroStateType.Active;
        ToggleSendHero(!HeroBusy);
    }
}
