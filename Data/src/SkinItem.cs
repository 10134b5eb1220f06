/*
 * Shows one hero skin as a selectable tile. The constructor stores the skin and click handler and
 * loads the skin's icon into IconProperty. Press start and end toggle the bound click-effect flag,
 * and Click passes the item to the handler.
 */
using EZData;

public class SkinItem : DynamicControl
{
    public SkinItem(DictionaryInfo.HeroSkin skin, ParameterHandler<SkinItem> clickedHandler) : base("Hero/SkinItem")
    {
        Skin = skin;
        _clickeHandler = clickedHandler;

        string icon = skin.Icon;
        // The skin's icon name is handed to SetImage, which fills IconProperty.
        SetImage(IconProperty, icon);
    }

    #region IconProperty
    readonly Property<UnityEngine.Texture2D> _privateIconProperty = new Property<UnityEngine.Texture2D>();
    public Property<UnityEngine.Texture2D> IconProperty
    {
        get { return _privateIconProperty; }
    }
    public UnityEngine.Texture2D Icon
    {
        get { return IconProperty.GetValue(); }
        set { IconProperty.SetValue(value); }
    }
    #endregion


    #region IsSelectedProperty
    readonly Property<bool> _privateIsSelectedProperty = new Property<bool>();
    public Property<bool> IsSelectedProperty
    {
        get { return _privateIsSelectedProperty; }
    }
    public bool IsSelected
    {
        get { return IsSelectedProperty.GetValue(); }
        set { IsSelectedProperty.SetValue(value); }
    }
    #endregion

    #region ClickEffectEnableProperty
    readonly Property<bool> _privateClickEffectEnableProperty = new Property<bool>();
    public Property<bool> ClickEffectEnableProperty
    {
        get { return _privateClickEffectEnableProperty; }
    }
    public bool ClickEffectEnable
    {
        get { return ClickEffectEnableProperty.GetValue(); }
        set { ClickEffectEnableProperty.SetValue(value); }
    }
    #endregion

    /// <summary>
    /// Without a handler, nothing happens and no sound plays. With one, the handler runs before the
    /// sound.
    /// </summary>
    public void Click()
    {
        if (_clickeHandler != null)
        {
            _clickeHandler(this);
			SoundManager.Instance.PlaySoundByName("click_base", false);
        }
    }

    public void PressStart()
    {
        // PressStart and PressEnd only flip ClickEffectEnable, which the view binds to for the
        // pressed effect.
        ClickEffectEnable = true;
    }

    public void PressEnd()
    {
        ClickEffectEnable = false;
    }

    public DictionaryInfo.HeroSkin Skin { get; private set; }
    readonly ParameterHandler<SkinItem> _clickeHandler;
}
