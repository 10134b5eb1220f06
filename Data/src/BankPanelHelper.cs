/*
 * Chooses one preferred proposal for the city's bank button and keeps the button's data-bound
 * state in step with it. DetectPreferedProduct picks the proposal and maps its type to
 * ProposalState (3 trigger, 2 special, 1 package, 0 none). It then switches on the matching offer
 * object and recomputes visibility, while a coroutine started in Init refreshes the remaining-time
 * text every second. After a game starts, the helper waits for the city to load and then listens
 * for bank changes. A trigger offer whose product id differs from the last one seen opens
 * BankFullPresentsListDialog automatically, either at once or after every panel has closed.
 */
using UnityEngine;

using EZData;

using Braredex.Vikings.Server.API.Dictionary;

public class BankPanelHelper : Control
{
    /// <summary>
    /// Null when the user has no Trigger, Special or Package proposal.
    /// </summary>
    private ProposalData _prefered;

    /// <summary>
    /// Set only for automatic openings. It makes ShowPreferedProduct wait for prices and report the
    /// exit-from-place trigger, and it is cleared once that is reported.
    /// </summary>
    private bool _isAutoOpen;

    private readonly Property<bool> _privateIsAnyProposalProperty = new Property<bool>();
    private readonly Property<int> _privateProposalStateProperty = new Property<int>();

    private readonly Property<string> _privateRemainingTimeProperty = new Property<string>();

    private readonly Property<bool> _privateButtonVisibleProperty = new Property<bool>();

    private readonly Property<bool> _privateClickEffectEnabledProperty = new Property<bool>();

    public Property<bool> IsAnyProposalProperty
    {
        get { return _privateIsAnyProposalProperty; }
    }

    public bool IsAnyProposal
    {
        get { return IsAnyProposalProperty.GetValue(); }
        set { IsAnyProposalProperty.SetValue(value); }
    }

    public Property<int> ProposalStateProperty
    {
        get { return _privateProposalStateProperty; }
    }

    public int ProposalState
    {
        get { return ProposalStateProperty.GetValue(); }
        set { ProposalStateProperty.SetValue(value); }
    }

    public Property<string> RemainingTimeProperty
    {
        get { return _privateRemainingTimeProperty; }
    }

    public string RemainingTime
    {
        get { return RemainingTimeProperty.GetValue(); }
        set { RemainingTimeProperty.SetValue(value); }
    }

    public Property<bool> ButtonVisibleProperty
    {
        get { return _privateButtonVisibleProperty; }
    }

    public bool ButtonVisible
    {
        get { return ButtonVisibleProperty.GetValue(); }
        set { ButtonVisibleProperty.SetValue(value); }
    }

    public Property<bool> ClickEffectEnabledProperty
    {
        get { return _privateClickEffectEnabledProperty; }
    }

    public bool ClickEffectEnabled
    {
        get { return ClickEffectEnabledProperty.GetValue(); }
        set { ClickEffectEnabledProperty.SetValue(value); }
    }

    /// <summary>
    /// Product id of the last trigger offer seen on city load or opened automatically. A trigger
    /// with the same id is not opened again automatically.
    /// </summary>
    private string _prevTriggerOfferId = string.Empty;

    public void ShowPreferedProduct()
    {
        // Automatic openings wait for prices by retrying through Helper.WaitFrame with 3 frames,
        // while a manual click opens at once.
        if(!InAppBilling.instance.PriceLoaded && _isAutoOpen)
        {
            Helper.WaitFrame(3, ShowPreferedProduct);
            return;
        }

        BillingStatistics.DepositTriggerEvent(_isAutoOpen ? DepositTriggerType.ExitFromPlace : DepositTriggerType.ClickFromCity);
        // Reset after reporting, so a later call without the flag counts as a click from the city.
        _isAutoOpen = false;
        var data = new PanelData();
        data.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
        data.Set("proposal", _prefered);
        PanelManager.Instance.OpenPanel(typeof(BankFullPresentsListDialog), data);
		SoundManager.Instance.PlaySoundByName("share");
    }

    public void PressStart()
    {
        ClickEffectEnabled = true;
    }

    public void PressEnd()
    {
        ClickEffectEnabled = false;
    }

    public override void Init()
    {
        base.Init();

        Core.Game.GameStarted += GameIsStartedHandler;
        Core.Game.GameStopped += GameStoppedHandler;

        // The coroutine runs on the PanelManager instance and loops without end.
        PanelManager.Instance.StartCoroutine(UpdateCoroutine());
    }

    private void DetectPreferedProduct()
    {
        _prefered = null;
        // Among Trigger, Special and Package, the higher-ranked type wins regardless of money, and
        // within a type the largest FullMoney wins, with ties keeping the earlier proposal.
        // Example: Package 500, Special 100, Trigger 50 and Trigger 80 give Trigger 80.
        for (var i = 0; i < Core.Game.User.Proposals.Count; i++)
        {
            var p = Core.Game.User.Proposals[i];
            // Simple proposals are never preferred.
            if (p.Type == ProposalType.Simple)
            {
                continue;
            }
            if (_prefered == null)
            {
                _prefered = p;
                continue;
            }
            // More FullMoney replaces the current choice only when the new type ranks the same or
            // higher.
            if (p.FullMoney > _prefered.FullMoney)
            {
                if (p.Type == ProposalType.Trigger)
                {
                    _prefered = p;
                }
                else if (p.Type == ProposalType.Special && (_prefered.Type != ProposalType.Trigger || _prefered.Type == ProposalType.Special))
                {
                    _prefered = p;
                }
                else if (p.Type == ProposalType.Package && (_prefered.Type != ProposalType.Trigger && _prefered.Type != ProposalType.Special || _prefered.Type == ProposalType.Package))
                {
                    _prefered = p;
                }
            }
            else
            {
                // Without more money, only a strictly higher-ranked type replaces the current
                // choice.
                if (p.Type == ProposalType.Trigger && (_prefered.Type == ProposalType.Special || _prefered.Type == ProposalType.Package))
                {
                    _prefered = p;
                }
                else if (p.Type == ProposalType.Special && _prefered.Type == ProposalType.Package)
                {
                    _prefered = p;
                }
            }
        }

        if (_prefered != null)
        {
            Core.LogVerbose("BankPanelHelper.Prefered: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}",
                _prefered.Type,
                _prefered.Money,
                _prefered.AdditionalMoney,
                _prefered.ProposalId,
                _prefered.ProductId,
                _prefered.RemainingTime
                );
        }
        else
        {
            Core.LogVerbose("BankPanelHelper.Prefered: No prefered");
        }

        // These numbers match the offer objects switched on below and the ProposalState > 0 test
        // for the button.
        if (_prefered == null)
        {
            ProposalState = 0;
        }
        else if (_prefered.Type == ProposalType.Trigger)
        {
            ProposalState = 3;
        }
        else if (_prefered.Type == ProposalType.Special)
        {
            ProposalState = 2;
        }
        else if (_prefered.Type == ProposalType.Package)
        {
            ProposalState = 1;
        }
        else
        {
            ProposalState = 0;
        }

        Ngui.gui.Common.PackageOffer.SetActive(ProposalState == 1);
        Ngui.gui.Common.SpecialOffer.SetActive(ProposalState == 2);
        Ngui.gui.Common.TriggerOffer.SetActive(ProposalState == 3);

        // Only the empty state clears the text here; otherwise the coroutine fills it within a
        // second.
        if(ProposalState == 0)
        {
            RemainingTime = string.Empty;
        }
        IsAnyProposal = false;

        UpdateVisibleState();
    }

    public void UpdateVisibleState()
    {
        var buildingMode = Core.Game.BuildingManager.IsBuildingMode;
        var currentView = ViewSwitcher.Instance.CurrentViewType;
        // The button is shown only in city view, outside building mode, while the game is started
        // and when some proposal exists.
        var visible = !buildingMode && currentView == GUILocationType.City && Core.Game.IsStarted;
        ButtonVisible = visible && ProposalState > 0;
        Ngui.gui.Common.UpdateRightTopButtons();
    }

    private void GameIsStartedHandler()
    {
        DetectPreferedProduct();
        // Automatic opening and bank listening both wait until the city has loaded.
        CityView_v2.Instance.CityLoaded += CityLoadedHandler;
    }

    private void GameStoppedHandler()
    {
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;
        Core.Game.BankManager.Changed -= BankChangedHandler;
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
    }

    private void CityLoadedHandler()
    {
        // Removes itself, so this runs once per game start.
        CityView_v2.Instance.CityLoaded -= CityLoadedHandler;
        DetectPreferedProduct();

        if(_prefered != null)
        {
           if(_prefered.Type == ProposalType.Trigger)
            {
                // Remembering the trigger present at load keeps BankChangedHandler from opening
                // that same offer again.
                _prevTriggerOfferId = _prefered.ProductId;
            }

            // Automatic opening on load needs the forced tutorial to be finished, but the bank
            // subscription below is made either way.
            if(TutorialManager.Instance.ForceTutorialFinished)
            {
                _isAutoOpen = true;
                ShowPreferedProduct();
            }
        }
        // Subscribed only after the first detection on load, and removed in GameStoppedHandler.
        Core.Game.BankManager.Changed += BankChangedHandler;
    }

    private void PanelAllClosedHandler()
    {
        // Everything is checked again because the preferred offer may have changed since
        // subscribing. If the check fails, the handler stays attached for the next close.
        if (_prefered != null && _prefered.Type == ProposalType.Trigger && !_prevTriggerOfferId.Equals(_prefered.ProductId) && PanelManager.Instance.PanelCount == 0)
        {
            _prevTriggerOfferId = _prefered.ProductId;
            PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
            _isAutoOpen = true;
            ShowPreferedProduct();
        }
    }

    private void BankChangedHandler()
    {
        DetectPreferedProduct();
        // Dropping any pending subscription first keeps at most one attached; removing a handler
        // that is not attached has no effect.
        PanelManager.Instance.PanelAllClosed -= PanelAllClosedHandler;
        if (_prefered != null && _prefered.Type == ProposalType.Trigger && !_prevTriggerOfferId.Equals(_prefered.ProductId))
        {
            // If panels are open, the dialog waits until PanelAllClosed fires.
            if(PanelManager.Instance.PanelCount == 0)
            {
                _prevTriggerOfferId = _prefered.ProductId;
                _isAutoOpen = true;
                ShowPreferedProduct();
            }
            else
            {
                PanelManager.Instance.PanelAllClosed += PanelAllClosedHandler;
            }
        }
    }

    private System.Collections.IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (_prefered == null || ProposalState == 0)
            {
                continue;
            }

            // Skipped while there is no proposal; otherwise the proposal's RemainingTime is
            // formatted with a space as separator.
            RemainingTime = Helper.SecondsToString(_prefered.RemainingTime, " ");
        }
    }
}
