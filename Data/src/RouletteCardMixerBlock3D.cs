/*
 * Runs the roulette as three states held in _spinning and _awardId: idle, waiting for the server
 * after UseClick, and holding an award until TakeClick clears it. The UserManager events
 * RouletteChanged and RouletteAward drive UpdateData and RouletteAwardHandler. Both are subscribed
 * in CreateControls and dropped in Clean. UpdateData always refreshes the tries count, but it
 * changes the hint and the Use button only when idle.
 */
using UnityEngine;

/// <summary>
/// The roulette's twelve chips: Use spends one free try, the server picks the award, then a click
/// on any chip shows it until it is taken.
/// </summary>
public class RouletteCardMixerBlock3D : DynamicControl
{
    private readonly EZData.Property<string> _privateHintTextProperty = new EZData.Property<string>();

    public EZData.Property<string> HintTextProperty
    {
        get { return _privateHintTextProperty; }
    }

    public string HintText
    {
        get { return HintTextProperty.GetValue(); }
        set { HintTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateTriesTextProperty = new EZData.Property<string>();

    public EZData.Property<string> TriesTextProperty
    {
        get { return _privateTriesTextProperty; }
    }

    public string TriesText
    {
        get { return TriesTextProperty.GetValue(); }
        set { TriesTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateUseEnabledProperty = new EZData.Property<bool>();

    public EZData.Property<bool> UseEnabledProperty
    {
        get { return _privateUseEnabledProperty; }
    }

    public bool UseEnabled
    {
        get { return UseEnabledProperty.GetValue(); }
        set { UseEnabledProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateAwardTitleProperty = new EZData.Property<string>();

    public EZData.Property<string> AwardTitleProperty
    {
        get { return _privateAwardTitleProperty; }
    }

    public string AwardTitle
    {
        get { return AwardTitleProperty.GetValue(); }
        set { AwardTitleProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateAwardIconProperty = new EZData.Property<Texture2D>();

    public EZData.Property<Texture2D> AwardIconProperty
    {
        get { return _privateAwardIconProperty; }
    }

    public Texture2D AwardIcon
    {
        get { return AwardIconProperty.GetValue(); }
        set { AwardIconProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateAwardVisibleProperty = new EZData.Property<bool>();

    public EZData.Property<bool> AwardVisibleProperty
    {
        get { return _privateAwardVisibleProperty; }
    }

    public bool AwardVisible
    {
        get { return AwardVisibleProperty.GetValue(); }
        set { AwardVisibleProperty.SetValue(value); }
    }

    /// <summary>
    /// Set between Use and the server's award; a chip click is answered only after the award came.
    /// </summary>
    private bool _spinning;
    /// <summary>
    /// Id of the award the server picked. Zero means no award is waiting, which is the idle state
    /// for every method here.
    /// </summary>
    private int _awardId;

    public RouletteCardMixerBlock3D() : base("RoulettePanel/CardMixerBlock3D")
    {
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Core.Game.UserManager.RouletteChanged += UpdateData;
        Core.Game.UserManager.RouletteAward += RouletteAwardHandler;

        UpdateData();
    }

    public override void Clean()
    {
        base.Clean();

        Core.Game.UserManager.RouletteChanged -= UpdateData;
        Core.Game.UserManager.RouletteAward -= RouletteAwardHandler;
    }

    public void UseClick()
    {
        // Ignored while a spin is pending, while an award is still untaken, or when no free tries
        // are left. This keeps a second request from being sent before the first is answered.
        if (_spinning || _awardId != 0 || Core.Game.User.Roulette.FreeTries <= 0)
        {
            return;
        }

        _spinning = true;
        HintText = Language.Roulette_Dialog.DieIsCast;
        // Use stays off until TakeClick returns the block to idle, because UpdateData leaves the
        // button alone while a spin or an award is pending.
        UseEnabled = false;
        Core.Server.User.UseRoulette();
    }

    public void CardClick()
    {
        DictionaryInfo.RouletteAward awards;
        // Nothing happens without an award id, with an id missing from the dictionary, or with an
        // empty list. CardClick takes no chip argument, so every chip shows the same award.
        if (_awardId == 0 || !Core.Game.Dictionary.Awards.TryGetValue(_awardId, out awards) || awards.List.Count == 0)
        {
            return;
        }

        // As in the daily chest, the first award of the list is the one shown.
        DictionaryInfo.AwardBase award = awards.List[0];
        HintText = Language.Roulette_Dialog.YouGot;
        AwardTitle = award.GetLocalizedDescription();
        SetImage(AwardIconProperty, award.GetIconPath());
        // Repeated chip clicks show the same award again; only TakeClick hides it.
        AwardVisible = true;
    }

    public void TakeClick()
    {
        // The id is cleared first, so UpdateData treats the block as idle and enables Use again if
        // tries remain.
        _awardId = 0;
        AwardVisible = false;
        UpdateData();
    }

    private void RouletteAwardHandler()
    {
        _spinning = false;
        // The id is read from the user's roulette state when the event fires. If that state still
        // holds 0, chip clicks are ignored and Use stays off until the next RouletteChanged.
        _awardId = Core.Game.User.Roulette.AwardId;
        HintText = Language.Roulette_Dialog.SelectAnyCardAndFindOut;
    }

    private void UpdateData()
    {
        int tries = Core.Game.User.Roulette.FreeTries;
        // Refreshed in every state, so the count drops after Use even while the spin is pending.
        TriesText = Language.Roulette_Dialog.PlayerHas + " " + tries;

        // While a spin or an award is pending, the hint and the Use button keep what UseClick or
        // the award handler set.
        if (_spinning || _awardId != 0)
        {
            return;
        }

        // For example, with 2 tries Use is on and the hint invites a spin; with 0 tries Use is off
        // and the hint says to wait.
        UseEnabled = tries > 0;
        HintText = tries > 0
            ? Language.Roulette_Dialog.YourRewardIsHiddenBehindOneOf12Chips + " " + Language.Roulette_Dialog.TryYourLuckClickUseSpendingOneBoneThenChooseAnyOfChipsToFindOutWhatGiftGodsPrepared
            : Language.Roulette_Dialog.GodsOfLuckSoonWillShowTheirWill;
    }
}
