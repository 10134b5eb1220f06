/*
 * Shows a single bank proposal in detail. The proposal type picks which layout path the detail
 * view uses. While the dialog is open, any change reported by the bank manager raises an alert
 * that takes the player back out. CreateControls subscribes to that change event and Clean
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BankFullPresentsListDialog : CaptionPanel
{
    #region Конструкторы
    public BankFullPresentsListDialog() {}
    #endregion
    #region Построение дочерних контролов
    protected override void CreateControls()
    {
        base.CreateControls();
        Caption = Language.Bank_Dialog.Connected_Win_Name_LucrativeOffer;
        ProposalData proposal = Data.Get<ProposalData>("proposal");

        String path = String.Empty;
        switch (proposal.Type)
        {
            case Braredex.Vikings.Server.API.Dictionary.ProposalType.Trigger:
                path = "BankPanel/BankTriggerOfferItemInDetail";
                break;
            case Braredex.Vikings.Server.API.Dictionary.ProposalType.SpecialOffer:
                path = "BankPanel/BankSpecialOfferItemInDetail";
                break;
            case Braredex.Vikings.Server.API.Dictionary.ProposalType.PackageOffer:
                path = "BankPanel/BankPackageOfferItemInDetail";
                break;
            default:
                break;
        }
        // A proposal type outside the three handled ones leaves the path empty, so no detail view
        // is added and the Changed handler is never subscribed.
        if (path.Length == 0)
        {
            return;
        }
        AddChild(new BankOfferInDetail(proposal, PreferableSize, path));
        Core.Game.BankManager.Changed += BankChangedHandler;
    }

    public override void Clean()
    {
        base.Clean();
        // Removes the handler added in CreateControls so a cleaned-up dialog no longer raises
        // alerts on bank changes.
        Core.Game.BankManager.Changed -= BankChangedHandler;
    }

    private void BankChangedHandler()
    {
        PanelManager.OpenAlertDialog(
            Language.Message.Attention,
            Language.Message.ProposalBankHasBeenUpdatedNecessaryToReturnToMenuOfBank,
            () =>
            {
                // Goes back two steps rather than one once the alert closes.
                PanelManager.Back();
                PanelManager.Back();
            }, Language.Common.Close);
    }

    #endregion
}
