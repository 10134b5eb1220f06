/*
 * Shows one reinforcement stationed at the embassy, read from the panel's "reinforce" data. The
 * "showHero" flag chooses between a units-only view and a full army view with a send-back button.
 * That button asks for confirmation before calling SendBack. The panel listens to ReinforceChanged
 * between CreateControls and Clean and closes with an alert once this reinforcement is removed.
 */
using System.Collections.Generic;
using Data;

public class EmbassyReinforceDetailPanel : CaptionPanel
{
	public EmbassyReinforceDetailPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.Embassy_Dialog.Connected_Win_Name;

		DynamicControl backgroundControl = AddChild(new BackgroundControl(16));
		backgroundControl.AddChild(new VBorderSpacingControl(11));
		Scroll scroll = backgroundControl.AddChild<Scroll>();
		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		scroll.AddChild(new ReinforceInfoBlock(reinforce));
		scroll.AddChild(new SpacingControl(1, 8));
		// Without "showHero" only the units are shown and no send-back button is offered.
		if(!Data.Get<bool>("showHero")) {
			scroll.AddChild(new ReinforceArmyUnitsBlock(reinforce));
		} else {
			scroll.AddChild(new ReinforceArmyBlock(reinforce, true, string.Empty));
			EmbassySendBackButton sendBackButton = backgroundControl.AddChild<EmbassySendBackButton>();
			sendBackButton.Clicked += () => {
				// Yes runs SendBack. No just closes the alert.
				PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack, reinforce.User.Name), SendBack, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			};
		}
		backgroundControl.AddChild(new VBottomBorderSpacingControl(12));
		backgroundControl.AddChild(new VBorderSpacingControl(11));
		Core.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
	}

	private void SendBack()
	{
		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		// Wonder panels remove the defender through the alliance by ReinforceId. Other panels
		// return the defence march by Key.
		if(Data.Get<bool>("isWonderPanel")) {
			Core.Server.Alliance.RemoveWonderDefender(reinforce.ReinforceId);
		} else {
			Core.Server.March.ReturnDefence(Data.CityId, reinforce.Key);
		}
		// The first Back closes the confirmation alert, as the No path does. The second also
		// leaves this panel.
		PanelManager.Back();
		PanelManager.Back();
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		// Only a removal in this panel's city that lists this reinforcement's key closes the
		// panel.
		if(type != UpdateTypes.Remove) {
			return;
		}

		if(cityId != Data.CityId) {
			return;
		}

		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		if(!list.Contains(reinforce.Key)) {
			return;
		}

		PanelManager.BackWithAlert();
	}
}
