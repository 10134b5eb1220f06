/*
 * Settings panel model that mirrors the audio and graphics toggles and supplies localized
 * captions. Each bool setter writes the new value to the live setting first and then to its
 * Property, so a toggle changes the game and the shown state together. SoundManager holds music
 * and sound, and CityView_v2.Instance holds animations, shadows, effects and water. Graphics flags
 * are read in the constructor, while sound flags and texts are read in CreateControls. The Click
 * methods play the click sound and invert one flag, and the language button opens the language
 * list dialog.
 */
using EZData;

public class SettingsControl : DynamicControl 
{
    /// <summary>
    /// Assigning through the setters writes each value straight back to CityView_v2, so creating
    /// the control also re-applies the current graphics settings.
    /// </summary>
    public SettingsControl() : base("SettingsControl")
    {
        IsAnimationOn = CityView_v2.Instance.PlayAnimations;
        IsDynamicShadows = CityView_v2.Instance.DynamicShadows;
        IsEffectsOn = CityView_v2.Instance.ShowEffects;
        IsWaterOn = CityView_v2.Instance.ShowWater;
    }

    #region Properties

    /// <summary>
    /// Each pair below keeps the value in a Property object and exposes it twice: once as the
    /// Property itself, and once as a plain property that reads and writes through GetValue and
    /// SetValue.
    /// </summary>
    private readonly Property<bool> _privateIsMusicOnProperty = new Property<bool>();

    public Property<bool> IsMusicOnProperty
    {
        get { return _privateIsMusicOnProperty; }
    }

    public bool IsMusicOn
    {
        // This reads only the stored value, not SoundManager, so the two match only after a set or
        // after CreateControls.
        get { return IsMusicOnProperty.GetValue(); }
        set
        {
            // The static SoundManager flag is written first, so music changes state before the
            // stored value updates.
            SoundManager.IsMusicOn = value;
            IsMusicOnProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsSoundOnProperty = new Property<bool>();

    public Property<bool> IsSoundOnProperty
    {
        get { return _privateIsSoundOnProperty; }
    }

    public bool IsSoundOn
    {
        get { return IsSoundOnProperty.GetValue(); }
        set
        {
            // Same order as for music: the static SoundManager flag first, then the stored value.
            SoundManager.IsSoundOn = value;
            IsSoundOnProperty.SetValue(value);
        }
    }

    /// <summary>
    /// Animations, shadows, effects and water have no SoundManager link; each one writes to its own
    /// CityView_v2 flag.
    /// </summary>
    private readonly Property<bool> _privateIsAnimationOnProperty = new Property<bool>();

    public Property<bool> IsAnimationOnProperty
    {
        get { return _privateIsAnimationOnProperty; }
    }

    public bool IsAnimationOn
    {
        // This reads the stored value only; the constructor copies it from CityView_v2 first.
        get { return IsAnimationOnProperty.GetValue(); }
        set
        {
            // This goes to the city view singleton, so CityView_v2.Instance must exist whenever
            // the value is set, including inside the constructor.
            CityView_v2.Instance.PlayAnimations = value;
            IsAnimationOnProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsDynamicShadowsProperty = new Property<bool>();

    public Property<bool> IsDynamicShadowsProperty
    {
        get { return _privateIsDynamicShadowsProperty; }
    }

    public bool IsDynamicShadows
    {
        get { return IsDynamicShadowsProperty.GetValue(); }
        set
        {
            // Like animations, shadows write through to CityView_v2.Instance before the stored
            // value.
            CityView_v2.Instance.DynamicShadows = value;
            IsDynamicShadowsProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsEffectsOnProperty = new Property<bool>();

    public Property<bool> IsEffectsOnProperty
    {
        get { return _privateIsEffectsOnProperty; }
    }

    public bool IsEffectsOn
    {
        get { return IsEffectsOnProperty.GetValue(); }
        set
        {
            CityView_v2.Instance.ShowEffects = value;
            IsEffectsOnProperty.SetValue(value);
        }
    }

    private readonly Property<bool> _privateIsWaterOnProperty = new Property<bool>();

    public Property<bool> IsWaterOnProperty
    {
        get { return _privateIsWaterOnProperty; }
    }

    public bool IsWaterOn
    {
        get { return IsWaterOnProperty.GetValue(); }
        set
        {
            CityView_v2.Instance.ShowWater = value;
            IsWaterOnProperty.SetValue(value);
        }
    }
    
    /// <summary>
    /// The caption and title texts below have no side effects; they only hold strings filled in
    /// CreateControls.
    /// </summary>
    private readonly Property<string> _privateDynamicShadowsCaptionTextProperty = new Property<string>();

    public Property<string> DynamicShadowsCaptionTextProperty
    {
        get { return _privateDynamicShadowsCaptionTextProperty; }
    }

    public string DynamicShadowsCaptionText
    {
        get { return DynamicShadowsCaptionTextProperty.GetValue(); }
        set { DynamicShadowsCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateEffectsCaptionTextProperty = new Property<string>();

    public Property<string> EffectsCaptionTextProperty
    {
        get { return _privateEffectsCaptionTextProperty; }
    }

    public string EffectsCaptionText
    {
        get { return EffectsCaptionTextProperty.GetValue(); }
        set { EffectsCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateWaterCaptionTextProperty = new Property<string>();

    public Property<string> WaterCaptionTextProperty
    {
        get { return _privateWaterCaptionTextProperty; }
    }

    public string WaterCaptionText
    {
        get { return WaterCaptionTextProperty.GetValue(); }
        set { WaterCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateAnimationCaptionTextProperty = new Property<string>();

    public Property<string> AnimationCaptionTextProperty
    {
        get { return _privateAnimationCaptionTextProperty; }
    }

    public string AnimationCaptionText
    {
        get { return AnimationCaptionTextProperty.GetValue(); }
        set { AnimationCaptionTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateSoundCaptionTextProperty = new Property<string>();

    public Property<string> SoundCaptionTextProperty
    {
        get { return _privateSoundCaptionTextProperty; }
    }

    public string SoundCaptionText
    {
        get { return SoundCaptionTextProperty.GetValue(); }
        set { SoundCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateMusicCaptionTextProperty = new Property<string>();

    public Property<string> MusicCaptionTextProperty
    {
        get { return _privateMusicCaptionTextProperty; }
    }

    public string MusicCaptionText
    {
        get { return MusicCaptionTextProperty.GetValue(); }
        set { MusicCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLanguageCaptionTextProperty = new Property<string>();

    public Property<string> LanguageCaptionTextProperty
    {
        get { return _privateLanguageCaptionTextProperty; }
    }

    public string LanguageCaptionText
    {
        get { return LanguageCaptionTextProperty.GetValue(); }
        set { LanguageCaptionTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLanguageButtonLabelTextProperty = new Property<string>();

    public Property<string> LanguageButtonLabelTextProperty
    {
        get { return _privateLanguageButtonLabelTextProperty; }
    }

    public string LanguageButtonLabelText
    {
        get { return LanguageButtonLabelTextProperty.GetValue(); }
        set { LanguageButtonLabelTextProperty.SetValue(value); }
    }
    
    private readonly Property<string> _privateGraphicsTitelTextProperty = new Property<string>();

    public Property<string> GraphicsTitelTextProperty
    {
        get { return _privateGraphicsTitelTextProperty; }
    }

    public string GraphicsTitelText
    {
        get { return GraphicsTitelTextProperty.GetValue(); }
        set { GraphicsTitelTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateSoundAndMusicTitelTextProperty = new Property<string>();

    public Property<string> SoundAndMusicTitelTextProperty
    {
        get { return _privateSoundAndMusicTitelTextProperty; }
    }

    public string SoundAndMusicTitelText
    {
        get { return SoundAndMusicTitelTextProperty.GetValue(); }
        set { SoundAndMusicTitelTextProperty.SetValue(value); }
    }

    private readonly Property<string> _privateLanguageTitelTextProperty = new Property<string>();

    public Property<string> LanguageTitelTextProperty
    {
        get { return _privateLanguageTitelTextProperty; }
    }

    public string LanguageTitelText
    {
        get { return LanguageTitelTextProperty.GetValue(); }
        set { LanguageTitelTextProperty.SetValue(value); }
    }

    /// <summary>
    /// Icon for the current language, set from LanguageInitializer in CreateControls.
    /// </summary>
    private readonly Property<string> _privateSpriteIconProperty = new Property<string>();

    public Property<string> SpriteIconProperty
    {
        get { return _privateSpriteIconProperty; }
    }

    public string SpriteIcon
    {
        get { return SpriteIconProperty.GetValue(); }
        set { SpriteIconProperty.SetValue(value); }
    }

    /// <summary>
    /// Each toggle reads the current value and writes its inverse through the setter, so the
    /// matching game setting flips too. For example, IsMusicOn true becomes false in both
    /// SoundManager and IsMusicOnProperty.
    /// </summary>
    public void ClickMusic()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        IsMusicOn = !IsMusicOn;
    }

    public void ClickShadows()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        IsDynamicShadows = !IsDynamicShadows;
    }
    public void ClickEffects()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        IsEffectsOn = !IsEffectsOn;
    }
    public void ClickWater()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        IsWaterOn = !IsWaterOn;
    }
    public void ClickSound()
    {
        // The click plays before IsSoundOn flips, so the sound state at the moment of the click is
        // still the old one.
        SoundManager.Instance.PlaySoundByName("click_base");
        IsSoundOn = !IsSoundOn;
    }
    public void ClickAnimation()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        IsAnimationOn = !IsAnimationOn;
    }
    /// <summary>
    /// This only opens LanguageListDialog; the language caption and icon here are not refreshed by
    /// this method.
    /// </summary>
    public void ChangeLanguageClick()
    {
        SoundManager.Instance.PlaySoundByName("click_base");
        PanelManager.Instance.OpenPanel(typeof(LanguageListDialog));
    }

    #endregion

    #region Overrides

    protected override void CreateControls()
    {
        base.CreateControls();

        // Sound flags are read from SoundManager here rather than in the constructor; assigning
        // them writes the same value back to SoundManager.
        IsSoundOn = SoundManager.IsSoundOn;
        IsMusicOn = SoundManager.IsMusicOn;
        // Both the icon and the caption come from LanguageInitializer.currentLang as it is at
        // creation time.
        SpriteIcon = LanguageInitializer.getLanguageIcons(LanguageInitializer.currentLang);
        LanguageCaptionText = LanguageInitializer.getLanguageName(LanguageInitializer.currentLang);
        // All captions come from Language.Settings_Dialog as it is when the controls are created.
        MusicCaptionText = Language.Settings_Dialog.Music;
        SoundCaptionText = Language.Settings_Dialog.Sounds;
        AnimationCaptionText = Language.Settings_Dialog.Animation;
        LanguageButtonLabelText = Language.Settings_Dialog.LanguageChange;
        GraphicsTitelText = Language.Settings_Dialog.Graphics;
        SoundAndMusicTitelText = Language.Settings_Dialog.SoundsAndMusic;
        LanguageTitelText = Language.Settings_Dialog.Tongue;
        DynamicShadowsCaptionText = Language.Settings_Dialog.DynamicShadows;
        EffectsCaptionText = Language.Settings_Dialog.Effects;
        WaterCaptionText = Language.Settings_Dialog.Water;
    }

    #endregion
}
