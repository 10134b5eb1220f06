/*
 * Keeps the user's bank proposals and bank products in step with server bank events, and ties each
 * non-Test proposal to the shared countdown in BaseManager. Added events append proposals, Changed
 * events replace the whole proposal list, and product-list events replace the product list. When a
 * proposal's timer runs out, TimeDoneHandler drops it. Every proposal change ends by raising
 * Changed so that listeners can redraw.
 */
using Data;

public class BankManager : BaseManager
{
    public event EmptyHandler Changed;
    
    /// <summary>
    /// TimerDone is a static event on BaseManager, so this handler also receives expiries of timers
    /// that other managers register, such as building queue entries.
    /// </summary>
    public BankManager()
    {
        Core.Server.Bank.Added += AddedHandler;
        Core.Server.Bank.Changed += ChangedHandler;
        Core.Server.Bank.ProductList += ProductListHandler;
        TimerDone += TimeDoneHandler;
    }

    /// <summary>
    /// Linear scan of the user's proposals by ProposalId, used to skip duplicate offers instead of
    /// storing them twice.
    /// </summary>
    private bool CheckIfOfferExists(int offerId)
    {
        for (int i = 0; i < Core.Game.User.Proposals.Count; i++)
        {
            if (Core.Game.User.Proposals[i].ProposalId == offerId)
            {
                return true;
            }
        }

        return false;
    }

    private void AddedHandler(BankEventData data)
    {
        for (int i = 0; i < data.Proposals.Count; i++)
        {
            ProposalData p = data.Proposals[i];
            if (CheckIfOfferExists(p.ProposalId))
            {
                Core.LogWarning("Offer "+p.ProposalId+" already exists!");
                continue;
            }
            Core.Game.User.Proposals.Add(p);
            // Test proposals are stored but get no timer, so they never expire through
            // TimeDoneHandler.
            if (p.Type != Braredex.Vikings.Server.API.Dictionary.ProposalType.Test)
            {
                AddTimer(p);
            }
        }
        if (Changed != null)
        {
            Changed.Invoke();
        }        
    }

    private void ChangedHandler(BankEventData data)
    {
        Core.LogVerbose("BankManager.ChangedHandler: {0} -> {1}", Core.Game.User.Proposals.Count, data.Proposals.Count);
        // Timers are removed before the list is cleared. Otherwise the old proposal objects would
        // stay in the shared timer list, keep counting down and raise TimerDone after they are
        // gone.
        for (int i = 0; i < Core.Game.User.Proposals.Count; i++)
        {
            RemoveTimer(Core.Game.User.Proposals[i]);
        }

        Core.Game.User.Proposals.Clear();
        for (int i = 0; i < data.Proposals.Count; i++)
        {
            ProposalData p = data.Proposals[i];

            if (Core.Params.IsDebugVerbose)
            {
                Core.LogVerbose("BankManager.ChangedHandler.NewProposal: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}",
                    p.Type, p.Money, p.AdditionalMoney, p.ProposalId, p.ProductId, p.RemainingTime);
            }


            // The user list was just cleared, so a hit here means the same ProposalId appears
            // twice in the incoming list; only the first copy is kept.
            if (CheckIfOfferExists(p.ProposalId))
            {
                Core.LogWarning("Offer " + p.ProposalId + " already exists!");
                continue;
            }
            
            Core.Game.User.Proposals.Add(p);
            if (p.Type != Braredex.Vikings.Server.API.Dictionary.ProposalType.Test)
            {
                AddTimer(p);
            }
        }

        if (Changed != null)
        {
            Changed.Invoke();
        }        
    }

    private void ProductListHandler(BankProductEventData data)
    {
        Core.Game.User.BankProduct.Clear();
        for (int i = 0; i < data.Products.Count; i++)
        {
            Core.Game.User.BankProduct.Add(data.Products[i]);
        }
    }

    private void TimeDoneHandler(TimerData data)
    {
        // Non-proposal timers such as building queue entries reach this shared handler too and are
        // ignored here.
        ProposalData p = data as ProposalData;
        if (p == null)
        {
            return;
        }

        Core.LogVerbose("BankManager.TimeDoneHandler: pid={3}, productId={4}, type={0}, money={1}, additionalMoney={2}, remainingTime={5}",
                    p.Type, p.Money, p.AdditionalMoney, p.ProposalId, p.ProductId, p.RemainingTime);

        Core.Game.User.Proposals.Remove(p);
        RemoveTimer(p);

        if (Changed != null)
        {
            Changed.Invoke();
        }
    }
}
