/*
 * Panel listing the march slots of one assault. CreateControls takes the AssaultData from Data,
 * builds a header row and an empty scroll, subscribes four manager events and asks the server to
 * open the assault. The scroll is filled only when AssaultPartyAdd delivers a party list. Deleting
 * this assault or leaving the alliance closes the panel, and Clean detaches all four handlers.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;

 internal class AssaultDetailsPanel : CaptionPanel
{
	private BackgroundControl _background;
	private Scroll _scroll;
	private List<AssaultPartyData> _partysList;
	private AssaultData _assaultData;

	public override void Clean()
	{
		base.Clean();

		Core.Game.AssaultManager.AssaultUpdate -= AssaultUpdateHandler;
		Core.Game.AssaultManager.AssaultPartyAdd -= AssaultPartyAddHandler;
		Core.Game.AssaultManager.AssaultDelete -= AssaultDeleteHandler;
		Core.Game.AllianceManager.AllianceChanged -= AllianceChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		_assaultData = Data.Get<AssaultData>("AssaultData");

		IsFlexibleHeight = IsFlexibleWidth = true;
		DontCleanPanel = true;
		PanelCaption = Language.OnslaughtMoreDetailed_Dialog.Win_Name;

		_background = AddChild<BackgroundControl>();
		
		_background.AddChild(new VBorderSpacingControl(15));
		// Speedup and cancel buttons appear only when the current user created the assault.
		_background.AddChild(new AssaultDetailsListTopItem(_assaultData, _assaultData.UserCreator.Id == Core.Game.User.Id));
		_background.AddChild(new VBorderSpacingControl(7));
		
		_scroll = _background.AddChild<Scroll>();
		
		_background.AddChild(new VBorderSpacingControl(16));

		Core.Game.AssaultManager.AssaultPartyAdd += AssaultPartyAddHandler;
		Core.Game.AssaultManager.AssaultUpdate += AssaultUpdateHandler;
		Core.Game.AssaultManager.AssaultDelete += AssaultDeleteHandler;
		Core.Game.AllianceManager.AllianceChanged += AllianceChangedHandler;

		Core.Server.Assault.AssaultOpen(_assaultData.Id);
	}

	private void AllianceChangedHandler(UpdateTypes v)
	{
		if (v == UpdateTypes.Remove) PanelManager.Close(this);
	}

	private void AssaultDeleteHandler(string v)
	{
		if (_assaultData.Id == v) PanelManager.Close(this);
	}

	private void AssaultUpdateHandler(AssaultData v)
	{
		// The id is not compared, so an update for any assault repeats the open request for this
		// one.
		Core.Server.Assault.AssaultOpen(_assaultData.Id);
	}

	private void AssaultPartyAddHandler(List<AssaultPartyData> v)
	{
		_partysList = v;
		UpdateDetails();
	}

	/// <summary>
	/// Saving the scroll position before clearing and restoring it after the rebuild keeps the
	/// user's place in the list, and LockUpdate brackets the rebuild.
	/// </summary>
	private void UpdateDetails()
	{
		_scroll.SavePosition(string.Empty);
		LockUpdate(true);
		_scroll.CleanChilds();
		AddPartysList();
		LockUpdate(false);
		_scroll.RestorePosition(string.Empty);
		_scroll.ErasePosition(string.Empty);
	}

	/// <summary>
	/// Builds one row per slot up to MaxMarches: filled rows for the received parties, free rows
	/// after them, and one blocked row when MaxMarches is below the alliance player cap. With
	/// MaxMarches 5, three parties and a cap of 10, indices 0 to 2 are filled, 3 to 4 free and 5
	/// blocked; parties beyond MaxMarches get no row.
	/// </summary>
	private void AddPartysList()
	{
		AssaultPartyListItem assaultPartyItem;
		int i = 0;

		for (i = 0; i < _assaultData.MaxMarches; i++)
		{
			if (i < _partysList.Count)
			{
				assaultPartyItem = new AssaultPartyListItem(_partysList[i], _assaultData, i, AssaultPartyListItem.PartyItemState.Filled, false);
				assaultPartyItem.Clicked += AssaultPartyClickHandler;
			}
			else
			{
				assaultPartyItem = new AssaultPartyListItem(null, _assaultData, i, AssaultPartyListItem.PartyItemState.Free, Helper.IsUserInAssault(Core.Game.User.Id, _partysList));
			}

			_scroll.AddChild(assaultPartyItem);
			_scroll.AddChild(new VBorderSpacingControl(7));
		}

		if (_assaultData.MaxMarches < Core.Game.Dictionary.Commons[CommonConstants.MaxPlayersCountInAlliance].Value)
		{
			assaultPartyItem = new AssaultPartyListItem(null, _assaultData, i, AssaultPartyListItem.PartyItemState.Blocked, false);
			_scroll.AddChild(assaultPartyItem);
		}
	}

	private void AssaultPartyClickHandler(AssaultPartyData v)
	{
		_scroll.Update();
	}


}
