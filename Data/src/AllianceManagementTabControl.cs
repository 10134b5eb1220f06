/*
 * The alliance management tab: a scroll of menu blocks keyed by menu type, where choosing a block
 * opens the matching dialog or panel. Types 8 to 13 are shown to every member; 14 (change leader)
 * and 15 (disband) are added only for the chief. After building, it subscribes to RequestsInfo and
 * asks for the alliance requests. The reply sets counters on the incoming (9) and outgoing (10)
 * blocks. Disbanding needs two confirmation alerts in a row.
 */
using System.Collections.Generic;
using Data;
using static Language;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceManagementTabControl : DynamicControl
{
	private Scroll _scroll;

	/// <summary>
	/// Maps menu type to its block. Blocks 9 and 10 are always present because they are in the base
	/// list.
	/// </summary>
	private Dictionary<int, AllianceMenuBlockControl> _blocks;

	public AllianceManagementTabControl()
		: base("EmptyControlWithBackground")
	{
	}

	public override void Clean()
	{
		base.Clean();
		Core.Server.Alliance.RequestsInfo -= RequestsInfoHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = (IsFlexibleHeight = true);
		AddChild(new VBorderSpacingControl(16));
		_scroll = (Scroll)AddChild(new Scroll());
		AddChild(new VBorderSpacingControl(14));
		List<int> list = new List<int> { 8, 9, 10, 11, 12, 13 };
		if (Core.Game.User.AllianceRole == AllianceMemberRoleType.CHIEF)
		{
			list.Add(14);
			list.Add(15);
		}
		// Dictionary.Add throws on a repeated type, so each type appears once in the list.
		_blocks = new Dictionary<int, AllianceMenuBlockControl>();
		foreach (int item in list)
		{
			AllianceMenuBlockControl allianceMenuBlockControl = (AllianceMenuBlockControl)_scroll.AddChild(new AllianceMenuBlockControl(item, 0, "AlliancePanel/AllianceMenuBlockControl"));
			_blocks.Add(item, allianceMenuBlockControl);
			allianceMenuBlockControl.Selected += BlockSelectedHandler;
		}
		Update();
		// The handler is attached before the request is sent, so the reply reaches
		// RequestsInfoHandler.
		Core.Server.Alliance.RequestsInfo += RequestsInfoHandler;
		Core.Server.Alliance.GetAllianceRequests();
	}

	private void RemoveAllianceFirstStep()
	{
		// "Yes" opens the second confirmation; "No" goes back once, closing this alert.
		PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToDisbandClanAllResourcesExpendedOnItsCreationWillBeLost, RemoveAllianceSecondStep, Common.Yes, PanelManager.Back, Common.Noo);
	}

	private void RemoveAllianceSecondStep()
	{
		PanelManager.OpenAlertDialog(Message.Attention, Message.YouSureYouWantToDisbandClan, delegate
		{
			// The text passed to DeleteAlliance is the system message template at index 4,
			// formatted with the alliance name.
			Core.Server.Alliance.DeleteAlliance(string.Format(Types_Of_System_Messages.Message[4].ToString(), Core.Game.User.Alliance.Name));
			SoundManager.Instance.PlaySoundByName("alliance_dissolved");
			// After deleting, all panels are closed, since this alliance UI no longer applies.
			PanelManager.CloseAll();
		}, Common.Yes, delegate
		{
			// Two Backs close the second alert and then the first alert, which is still open
			// beneath it.
			PanelManager.Back();
			PanelManager.Back();
		}, Common.Noo);
	}

	private void BlockSelectedHandler(int type)
	{
		switch (type)
		{
		case 8:
		{
			PanelData panelData = new PanelData();
			panelData.Set("caption", Alliance_PlayerIn_Dialog.EnlistmentToClan);
			PanelManager.Instance.OpenPanel(typeof(AllianceStatusChangeDialog), panelData);
			break;
		}
		case 9:
		{
			PanelManager.Instance.OpenPanel(typeof(AllianceIncomingRequestsPanel));
			// The panel is fetched after opening so this tab's counter callback can be attached to
			// it.
			AllianceIncomingRequestsPanel incomingPanel = PanelManager.Instance.GetPanelByType(typeof(AllianceIncomingRequestsPanel)) as AllianceIncomingRequestsPanel;
			incomingPanel.UpdateCounters += UpdateIncomingCountersHandler;
			break;
		}
		case 10:
		{
			PanelManager.Instance.OpenPanel(typeof(AllianceOutcomingRequestsPanel));
			AllianceOutcomingRequestsPanel outcomingPanel = PanelManager.Instance.GetPanelByType(typeof(AllianceOutcomingRequestsPanel)) as AllianceOutcomingRequestsPanel;
			outcomingPanel.UpdateCounters += UpdateOutcomingCountersHandler;
			break;
		}
		case 11:
		{
			PanelData panelData = new PanelData();
			panelData.Set("caption", Alliance_PlayerIn_ChangeName_Screen.Win_Name);
			PanelManager.Instance.OpenPanel(typeof(AllianceChangeNameDialog), panelData);
			break;
		}
		case 12:
		{
			PanelData panelData = new PanelData();
			panelData.Set("caption", Alliance_PlayerIn_Dialog.EditClanEmblem);
			panelData.Set("saveGerb", true);
			panelData.Set("gerb", Core.Game.User.Alliance.Gerb);
			PanelManager.Instance.OpenPanel(typeof(AllianceCrestEditDialog), panelData);
			break;
		}
		case 13:
		{
			PanelData panelData = new PanelData();
			panelData.Set("caption", Alliance_PlayerIn_Dialog.ChangeDescription);
			PanelManager.Instance.OpenPanel(typeof(AllianceChangeDescriptionDialog), panelData);
			break;
		}
		case 14:
			PanelManager.OpenChangeLeaderPanel(false);
			break;
		case 15:
			RemoveAllianceFirstStep();
			break;
		}
	}

	private void UpdateIncomingCountersHandler(int count)
	{
		AllianceMenuBlockControl value;
		// TryGetValue means a count for a missing block is ignored.
		if (_blocks.TryGetValue(9, out value))
		{
			value.Count = count;
		}
	}

	private void UpdateOutcomingCountersHandler(int count)
	{
		AllianceMenuBlockControl value;
		if (_blocks.TryGetValue(10, out value))
		{
			value.Count = count;
		}
	}

	private void RequestsInfoHandler(AllianceRequestEventData data)
	{
		int sentCount = 0;
		int receivedCount = 0;
		// Counts SENT and RECEIVED requests; any other type is ignored. For example, 2 sent and 3
		// received set block 9 to 3 and block 10 to 2.
		data.List.ForEach(delegate(AllianceRequestData request)
		{
			if (request.Type == MessageType.SENT)
			{
				sentCount++;
			}
			else if (request.Type == MessageType.RECEIVED)
			{
				receivedCount++;
			}
		});
		// Received requests go to the incoming block (9) and sent ones to the outgoing block (10).
		_blocks[9].UpdateCount(receivedCount);
		_blocks[10].UpdateCount(sentCount);
	}
}
