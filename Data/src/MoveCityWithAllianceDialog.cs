using System;

/// <summary>
/// Alert shown when a jarl in a clan moves the town to another kingdom: the town can move only
/// after leaving the clan. Yes runs "yesAction" from the panel data and closes the dialog; No closes
/// it.
/// </summary>
public class MoveCityWithAllianceDialog : AlertDialog
{
    private Action _yesAction;

    protected override void CreateControls()
    {
        // The panel may be created again (after a panel above it closes); the caller's action is
        // taken from the data only the first time.
        if (_yesAction == null)
        {
            _yesAction = Data.Get<Action>("yesAction");
            Data.Set("yesAction", (Action)YesClick);
        }

        Data.Set("caption", Language.Message.Attention);
        Data.Set("text", Language.Kingdom_Dialog.JarlsWhoAreMembersOfAClanCannotMoveTheirTownsToAnotherKingdom + "\n\n" +
                         Language.Kingdom_Dialog.AreYouSureYouWantToLeaveClanAndMoveYourTown);
        Data.Set("yesText", Language.Common.Yes);
        Data.Set("noAction", (Action)PanelManager.Back);
        Data.Set("noText", Language.Common.Noo);

        base.CreateControls();
    }

    private void YesClick()
    {
        if (_yesAction != null)
        {
            _yesAction();
        }
        PanelManager.Back();
    }
}
