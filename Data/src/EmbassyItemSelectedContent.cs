/*
 * Shows one reinforcement read from Data under "reinforce", with an info block and an army block
 * in a scroll and a button to send it back. Sending back needs confirmation in an alert dialog; it
 * then asks the server to return the defence and goes back. While open, the view listens for
 * defence changes and goes back when its own reinforcement is removed from the current city.
 */
using System.Collections.Generic;
using Data;

public class EmbassyItemSelectedContent : DynamicControl
{
	private Scroll _scroll;

    public EmbassyItemSelectedContent()
    {}


    protected override void CreateControls()
    {
        IsFlexibleWidth  = IsFlexibleHeight = true;
        base.CreateControls();

		BackgroundControl background = AddChild(new BackgroundControl()) as BackgroundControl;

		background.AddChild(new VBorderSpacingControl(20));

        _scroll = background.AddChild <Scroll>();        
        FillPanel();

		ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");

        EmbassySendBackButton button = background.AddChild<EmbassySendBackButton>();
        // The reinforcement is read once here, so the dialog names the user it had at creation.
        // Declining just goes back.
        button.Clicked += () => PanelManager.OpenAlertDialog(Language.Message.Attention, string.Format(Language.Message.YouSureYouWantToRefuseFromReinforcementsOfJarlNAndSendHisForcesBack, reinforce.User.Name), SendBack, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);

        background.AddChild(new VBorderSpacingControl(11));
		
		// Subscribe on changes
		Core.Game.MarchManager.DefenceChanged += DefenceChangedHandler;
	}
	
	private void SendBack()
	{
		ReinforceData defence = Data.Get<ReinforceData>("reinforce");
		Core.Server.March.ReturnDefence(Data.CityId, defence.Key);
		PanelManager.Back();
	}
	
	public override void Clean()
	{
		// Unsubscribe changes
		Core.Game.MarchManager.DefenceChanged -= DefenceChangedHandler;
		
		base.Clean();
	}
	
	/// <summary>
	/// Ignores changes when there is no data, when they are for another city, or when they do not
	/// list this reinforcement's key. Update types other than Remove leave the panel open.
	/// </summary>
	private void DefenceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		if (Data == null)
			return;

		if (Data.CityId != cityId)
			return;
		
		ReinforceData defence = Data.Get<ReinforceData>("reinforce");
		
		if (!list.Contains(defence.Key))
			return;
		
		if (type == UpdateTypes.Remove)
			PanelManager.Back();
	}

    private void FillPanel()
    {
        ReinforceData reinforce = Data.Get<ReinforceData>("reinforce");

    
        ScrollAddChild(new ReinforceInfoBlock(reinforce));
        ScrollAddChild(new VBorderSpacingControl(8));

        ScrollAddChild(new ReinforceArmyBlock(reinforce, true, string.Empty));
        ScrollAddChild(new VBorderSpacingControl(20));
    }
	
	private void ScrollAddChild (DynamicControl control)
	{
		_scroll.AddChild(control);
	}

}
