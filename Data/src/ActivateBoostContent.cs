/*
 * Shows a confirmation panel for activating a boost while a boost of the same category is already
 * running, with the running boost's remaining time, progress and icon kept up to date.
 * CreateControls reads the boost type from Data and starts a coroutine on PanelManager.Instance.
 * That coroutine calls UpdateData once a second until Clean stops it. The yes button raises
 * YesClicked, which ActivateBoostDialog wires to its caller's action, and both buttons close the
 * panel through PanelManager.Back.
 */
using System;
using System.Collections;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;


internal class ActivateBoostContent : DynamicControl
{
    /// <summary>
    /// Raised by YesClick before the panel closes; ActivateBoostDialog attaches the action it finds
    /// in its Data under "yesClicked".
    /// </summary>
    public event Action YesClicked;

    #region Fields

    private readonly Property<string> _textProperty = new Property<string>();

    private readonly Property<string> _questionTextProperty = new Property<string>();

    private readonly Property<string> _yesButtonTextProperty = new Property<string>();

    private readonly Property<string> _noButtonTextProperty = new Property<string>();

    private readonly Property<string> _remainingTimeProperty = new Property<string>();

    private readonly Property<float> _progressProperty = new Property<float>();

    private readonly Property<Texture2D> _iconTextureProperty = new Property<Texture2D>();

    /// <summary>
    /// Boost category read from Data in CreateControls; UpdateData uses it to find the user's
    /// running boost and, if needed, the fallback icon.
    /// </summary>
    private BoostType _type;
    /// <summary>
    /// Handle of the running refresh loop, kept so that Clean can stop this same enumerator on
    /// PanelManager.Instance.
    /// </summary>
    private IEnumerator _updateCoroutine;
    
    #endregion

    #region Constructors

    /// <summary>
    /// The labels are set once here and bound through the properties below; afterwards only the
    /// time, progress and icon change.
    /// </summary>
    public ActivateBoostContent()
        : base("ActivateBoostContent")
    {
        Text = Language.Boosts.YouHaveActiveBoostOfThisCategory;
        QuestionText = Language.Boosts.YouSureYouWantToActivateNewBoost;
        YesButtonText = Language.Common.Yes;
        NoButtonText = Language.Common.Noo;
    }

    #endregion

    #region Properties

    public Property<string> TextProperty
    {
        get { return _textProperty; }
    }

    public string Text
    {
        get { return TextProperty.GetValue(); }
        set { TextProperty.SetValue(value); }
    }

    public Property<string> QuestionTextProperty
    {
        get { return _questionTextProperty; }
    }

    public string QuestionText
    {
        get { return QuestionTextProperty.GetValue(); }
        set { QuestionTextProperty.SetValue(value); }
    }

    public Property<string> YesButtonTextProperty
    {
        get { return _yesButtonTextProperty; }
    }

    public string YesButtonText
    {
        get { return YesButtonTextProperty.GetValue(); }
        set { YesButtonTextProperty.SetValue(value); }
    }

    public Property<string> NoButtonTextProperty
    {
        get { return _noButtonTextProperty; }
    }

    public string NoButtonText
    {
        get { return NoButtonTextProperty.GetValue(); }
        set { NoButtonTextProperty.SetValue(value); }
    }

    public Property<string> RemainingTimeProperty
    {
        get { return _remainingTimeProperty; }
    }

    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    public Property<float> ProgressProperty
    {
        get { return _progressProperty; }
    }

    public float Progress
    {
        get { return ProgressProperty.GetValue(); }
        set { ProgressProperty.SetValue(value); }
    }

    public Property<Texture2D> IconTextureProperty
    {
        get { return _iconTextureProperty; }
    }

    public Texture2D IconTexture
    {
        get { return IconTextureProperty.GetValue(); }
        set { IconTextureProperty.SetValue(value); }
    }

    #endregion

    protected virtual void OnYesClicked()
    {
        var handler = YesClicked;
        if (handler != null) handler();
    }

    public override Point PreferableSize
    {
        get { return new Point(566, 490); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        _type = Data.Get<BoostType>("boostType");

        // The coroutine runs on PanelManager.Instance rather than on this control, so Clean must
        // stop it there, or UpdateData would keep being called after the panel is gone.
        _updateCoroutine = UpdateCoroutine();
        PanelManager.Instance.StartCoroutine(_updateCoroutine);
    }

    public override void Clean()
    {
        base.Clean();

        PanelManager.Instance.StopCoroutine(_updateCoroutine);
        _updateCoroutine = null;
    }

    /// <summary>
    /// Refreshes at once, then every second, with no exit of its own; only StopCoroutine in Clean
    /// ends it.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            UpdateData();
            yield return new WaitForSeconds(1.0f);
        }
    }

    public void UpdateData()
    {
        Data.BoostData boostItem;
        // When the user has no boost of this type, nothing is updated and the previous values stay
        // on screen.
        if (!Core.Game.User.Boosts.TryGetValue(_type, out boostItem)) return;

        this.RemainingTime = Helper.SecondsToString(boostItem.RemainingTime, " ");

        // Progress is the elapsed share of the boost, e.g. TotalTime 3600 and RemainingTime 900
        // give 1 - 900/3600 = 0.75. A TotalTime of zero yields 0 instead of a division by zero.
        this.Progress = boostItem.TotalTime != 0 ? 1.0f - ((float)boostItem.RemainingTime / boostItem.TotalTime) : 0.0f;

        DictionaryInfo.Item item;
        // Uses the icon of the concrete boost item first; if the dictionary has no entry for that
        // item id, it falls back to the icon of the boost type.
        if (Core.Game.Dictionary.Items.TryGetValue(boostItem.BoostItemId, out item))
        {
            SetImage(IconTextureProperty, item.IconURL);
        }
        else
        {
            string iconURL = Core.Game.Dictionary.BoostTypes[_type].IconPath;
            SetImage(IconTextureProperty, iconURL);
        }
    }

    /// <summary>
    /// Listeners run before the panel is closed.
    /// </summary>
    public void YesClick()
    {
        OnYesClicked();
        PanelManager.Back();
    }

    public void NoClick()
    {
        PanelManager.Back();
        SoundManager.Instance.PlaySoundByName("action_canceled");
    }
}
