/*
 * Shows one reinforcement sent from this city, taken from the panel's "reinforce" data, with its
 * info and army blocks and a button that calls it back without any confirmation. The panel
 * subscribes to ReinforceChanged when it is built and unsubscribes in Clean. When that
 * reinforcement is removed, the panel leaves with an alert.
 */
using System.Collections.Generic;
using Data;

public class CommandCenterReinforceDetailPanel : CaptionPanel
{
	public CommandCenterReinforceDetailPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		Caption = Language.CommandCenter_Dialog.SentReinforcements;

		DynamicControl backgroundControl = AddChild(new BackgroundControl(16));
		backgroundControl.AddChild(new VBorderSpacingControl(11));
		Scroll scroll = backgroundControl.AddChild<Scroll>();
		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");
		scroll.AddChild(new ReinforceInfoBlock(reinforce));
		scroll.AddChild(new SpacingControl(1, 8));
		scroll.AddChild(new ReinforceArmyBlock(reinforce, true, string.Empty));
		ReinforceSendBackButton sendBackButton = backgroundControl.AddChild<ReinforceSendBackButton>();
		sendBackButton.Clicked += () => {
			MarchManager.ReturnReinforce(Data.CityId, reinforce.Key);
		};
		backgroundControl.AddChild(new VBottomBorderSpacingControl(12));
		backgroundControl.AddChild(new VBorderSpacingControl(11));
		Core.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
	}

	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		// Only removals in this panel's city that include this reinforcement's key close the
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
