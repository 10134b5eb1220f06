/*
 * Fills a scrollable bank panel with the user's proposals. They are grouped in the order Trigger,
 * Special, Package, Simple, and each group is sorted by Proposal from highest to lowest.
 * CreateControls builds the list once and subscribes to bank changes, purchase results and the
 * hint's show event, and Clean removes those subscriptions. When the bank manager reports a
 * change, the scroll is emptied, rewound and rebuilt. Every offer gets the same HintControl, which
 * is hidden once the list scrolls more than 50 units from where it was when the hint appeared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;

public class BankPanelContent : DynamicControl
{
    private Scroll _scroll;

    private int _lastScrollPosition;

    public BankPanelContent() : base("BankEmptyControl")
    {
        IsAnyOfferSelected = false;
    }

    /// <summary>
    /// Static, so every panel shares one value. The constructor resets it to false, and Clean reads
    /// it to decide whether to report a close with no offer selected.
    /// </summary>
    public static bool IsAnyOfferSelected;

    private HintControl _hint;

    public override void Clean()
    {
        base.Clean();

        Core.Game.BankManager.Changed -= ChangedHandler;
        Core.Server.Bank.PurchaseCompleted -= PurchaseCompletedHandler;

        if (!IsAnyOfferSelected)
        {
            BillingStatistics.BankWindowCloseEvent();
        }
        _hint.ShowEvent -= ShowHandler;
    }

    private void PurchaseCompletedHandler(Server.SocketEventData v)
    {
        // When this flag is set in the panel's data, a completed purchase closes the panel with
        // Back.
        var notEnougthMoney = Data.Get<bool>("notEnougthMoney");

        if(notEnougthMoney)
        {
            PanelManager.Back();
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        IsFlexibleHeight = IsFlexibleWidth = true;

        _hint = new HintControl();

        _scroll = AddChild<Scroll>();

        AddProposals();
        
        Core.Game.BankManager.Changed += ChangedHandler;
        Core.Server.Bank.PurchaseCompleted += PurchaseCompletedHandler;

        _hint.ShowEvent += ShowHandler;
    }

    protected override void FrameLateUpdate()
    {
        base.FrameLateUpdate();

        // Example: with 200 recorded, a shown hint is hidden once the offset passes 250. The
        // Showed check covers only that comparison, so dropping below 150 calls Hide whether or
        // not the hint is shown.
        if ((_hint.Showed && _scroll.AbsoluteYOffset > _lastScrollPosition + 50 )||
            _scroll.AbsoluteYOffset < _lastScrollPosition - 50)
        {
            _hint.Hide();
        }
    }

    private void ShowHandler()
    {
        // Stores the offset at the moment the hint appears, as the baseline for the 50-unit test
        // in FrameLateUpdate.
        _lastScrollPosition = _scroll.AbsoluteYOffset;
    }

    private void AddProposals()
    {
        // With no user or no proposal list, the scroll stays empty.
        if(Core.Game.User == null || Core.Game.User.Proposals == null)
        {
            return;
        }
        var triggerList = new List<ProposalData>();
        var specialList = new List<ProposalData>();
        var fullList = new List<ProposalData>();
        var simpleList = new List<ProposalData>();

        foreach (var proposal in Core.Game.User.Proposals)
        {
            // Proposal types other than these four are not shown.
            switch (proposal.Type)
            {
                case ProposalType.Trigger:
                    triggerList.Add(proposal);
                    break;
                case ProposalType.Simple:
                    simpleList.Add(proposal);
                    break;
                case ProposalType.Package:
                    fullList.Add(proposal);
                    break;
                case ProposalType.Special:
                    specialList.Add(proposal);
                    break;

            }
        }

        // Comparing y with x sorts in descending order, so Proposal values 1, 3, 2 become 3, 2, 1.
        triggerList.Sort((x, y) => y.Proposal.CompareTo(x.Proposal));
        simpleList.Sort((x, y) => y.Proposal.CompareTo(x.Proposal));
        fullList.Sort((x, y) => y.Proposal.CompareTo(x.Proposal));
        specialList.Sort((x, y) => y.Proposal.CompareTo(x.Proposal));

        var count = triggerList.Count;
        // ind is the item's position within its own group and is passed to each BankOffer.
        var ind = 0;
        if (count > 0)
        {
            for (var i = 0; i < triggerList.Count; i++)
            {
                var t = triggerList[i];
                
                _scroll.AddChild(new BankOffer(t, ind, "BankPanel/BankTriggerOfferItem",_hint));
                // The pre-increment puts dividers only between items. For 3 triggers the order is
                // offer, divider, offer, divider, offer, followed by the closing divider below.
                if (++ind < count)
                {
                    var divider = new DynamicControl("BankPanel/Divider");
                    _scroll.AddChild(divider);
                }
            }
            var divider1 = new DynamicControl("BankPanel/Divider");
            _scroll.AddChild(divider1);
        }

        count = specialList.Count;
        ind = 0;
        if (count > 0)
        {
            for (var i = 0; i < specialList.Count; i++)
            {
                var t = specialList[i];

                _scroll.AddChild(new BankOffer(t, ind, "BankPanel/BankSpecialOfferItem",_hint));
                if (++ind < count)
                {
                    var divider = new DynamicControl("BankPanel/Divider");
                    _scroll.AddChild(divider);
                }
            }
            var divider1 = new DynamicControl("BankPanel/Divider");
            _scroll.AddChild(divider1);
        }

        count = fullList.Count;
        ind = 0;
        if (count > 0)
        {
            for (var i = 0; i < fullList.Count; i++)
            {
                var t = fullList[i];

                _scroll.AddChild(new BankOffer(t, ind, "BankPanel/BankPackageOfferItem",_hint));
                if (++ind < count)
                { 
                    // Package and simple items also get a 24-unit spacer before each divider.
                    _scroll.AddChild(new VBorderSpacingControl(24));
                    var divider = new DynamicControl("BankPanel/Divider");
                    _scroll.AddChild(divider);
                }
            }
            _scroll.AddChild(new VBorderSpacingControl(24));
            var divider1 = new DynamicControl("BankPanel/Divider");
            _scroll.AddChild(divider1);
        }

        count = simpleList.Count;
        ind = 0;
        // The simple group has no closing divider, and an empty list adds nothing, so no count
        // check is needed.
        for (var i = 0; i < simpleList.Count; i++)
        {
            var t = simpleList[i];

            _scroll.AddChild(new BankOffer(t, ind, "BankPanel/BankSimpleOfferItem",_hint));
            if (++ind < count)
            {
                _scroll.AddChild(new VBorderSpacingControl(24));
                var divider = new DynamicControl("BankPanel/Divider");
                _scroll.AddChild(divider);
            }
        }
    }

    private void ChangedHandler()
    {
        // Between LockUpdate(true) and LockUpdate(false), the old offers are cleared, the scroll
        // returns to the zero offset and the current proposals are added.
        LockUpdate(true);
        _scroll.CleanChilds();
        _scroll.ResetPosition(new Vector2());

        AddProposals();
        LockUpdate(false);
    }
}
