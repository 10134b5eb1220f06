/*
 * Shows the sender or receiver of a resource transfer in a report: the receiver flag picks which
 * user from Resources, and the block fills in the avatar, action caption, name, map position and
 * formatted power.
 */
using Data;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportUserResourcesDetails : ReportMailBattlePartyBlock {
    private readonly bool _receiver;

    /// <summary>
    /// Always passes false as the side flag to the base block.
    /// </summary>
    public ReportUserResourcesDetails(bool receiver) : base(false, "UserResourcesDetails") {
        _receiver = receiver;
    }

	protected override void CreateControls() {
        base.CreateControls();

        _user = _receiver ? Resources.Receiver : Resources.Sender;
        // Without a user for that side, only the base controls are created and no field is filled.
        if(_user == null) {
            return;
        }

        AddAvatar();

        ActionText = _receiver ? Language.ReportsMoreDetailed_Dialogs.ReceivedResources : Language.ReportsMoreDetailed_Dialogs.SentResources;

        Nickname = _user.Name;
        PositionX = _user.Location.Point.X;
        PositionY = _user.Location.Point.Y;

        PowerLabel = Language.Stronghold_Dialog.Power;
        Power = Helper.FormatNumberWithSeparator(_user.PowerTotal);
	}
}
