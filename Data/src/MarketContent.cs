/*
 * The market's resource-transfer tab. Without an alliance it shows only a message. Otherwise it
 * builds a march-limit warning, a search box and a scroll of rank groups, then requests the
 * alliance info. The member list arrives in AllianceInfoHandler, is sorted by name and kept in
 * _members. Each later change edits or refetches that list and rebuilds all rank groups from
 * scratch, and then the search filter decides which rows and groups are visible.
 */
using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class MarketContent : DynamicControl
{
	#region Constructor

	public MarketContent() : base("EmptyControlWithBackground") {}

	#endregion

	public override void Clean()
	{
		base.Clean();
		RemoveEventHandlers();
	}

	private bool IsMaxMarches()
	{
		return Core.Game.User.CurrentCity.March.Count >= DataHelper.GetMaxMarch(Core.Game.User.CurrentCityId);
	}

	protected override void CreateControls()
	{
		// Removing the handlers first keeps a repeated CreateControls from subscribing twice.
		RemoveEventHandlers();
		AlwaysRecreate = true;
		IsFlexibleHeight = IsFlexibleWidth = true;

		// An alliance Id of 0 is treated the same as having no alliance.
		if (Core.Game.User.Alliance == null || Core.Game.User.Alliance.Id == 0)
		{
			AddChild(new MessageBlock(Language.Market_Dialog.TransferOfResourcesIsOnlyBetweenOneClanParticipantsCurrentlyYouArentInClanButYouCanCreateYourOwnOrJoinExisting)
			{IsFlexibleHeight = true});
		}
		else
		{
			_noMembersFoundMessage = new MessageBlock(Language.Market_Dialog.ForChosenCriteriaNotFoundAnyClanMember)
			{Visible = false, IsFlexibleHeight = true};
			_search = new SearchBlock();
			_search.SearchHandlersList += SearchTextChangedHandler;
			_scroll = new Scroll();

			// The rank groups must exist inside _scroll before any member data arrives.
			// UpdateMembersList recreates them on every rebuild.
			CreateRanks();
			AddChild(new VBorderSpacingControl(15));
			_warning = new MaxMarchesMessageBlock();
			AddChild(_warning);
			ToggleMaxMarchesMessage();
			AddChild(_search);
			AddChild(new SpacingControl(13, 8));
			AddChild(_noMembersFoundMessage);
			AddChild(_scroll);
			AddChild(new VBorderSpacingControl(12));
			AddEventHandlers();
			Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
		}
	}

	private void AddEventHandlers()
	{
		Core.Server.March.MarchQueueChanged += MarchReturnedHandler;
		Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
		Core.Server.Alliance.AllianceUpdate += AllianceUpdateHandler;
		Core.Game.AllianceManager.AllianceMemberRemoved += AllianceMemberRemovedHandler;
		Core.Game.AllianceManager.AllianceMemberChanged += AllianceMemberUpdateHandler;
	}

	private void RemoveEventHandlers()
	{
		Core.Server.March.MarchQueueChanged -= MarchReturnedHandler;
		Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		Core.Server.Alliance.AllianceUpdate -= AllianceUpdateHandler;
		Core.Game.AllianceManager.AllianceMemberRemoved -= AllianceMemberRemovedHandler;
		Core.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberUpdateHandler;
	}

	private void ApplySearchFilter()
	{
		// Each group's rows are filtered first and then the groups are updated. The scroll is
		// shown only if at least one group kept a visible row; otherwise the not-found message
		// takes its place.
		HideMembers(RankI);
		HideMembers(RankII);
		HideMembers(RankIII);
		HideMembers(RankIV);
		HideMembers(RankV);
		RankV.Update();
		RankIV.Update();
		RankIII.Update();
		RankII.Update();
		RankI.Update();
		if (RankI.Visible || RankII.Visible || RankIII.Visible || RankIV.Visible || RankV.Visible)
		{
			_scroll.Visible = true;
			_noMembersFoundMessage.Visible = false;
		}
		else
		{
			_scroll.Visible = false;
			_noMembersFoundMessage.Visible = true;
		}
	    _scroll.Update();
		Update();
	}

	private void CreateRanks()
	{
		// The fields are reassigned on every call, so they always point at the groups currently
		// inside the scroll.
		RankV = _scroll.AddChild(new AllianceMembersListControl(AllianceMemberRoleType.Member));
		RankIV = _scroll.AddChild(new AllianceMembersListControl(AllianceMemberRoleType.SeniorMember));
		RankIII = _scroll.AddChild(new AllianceMembersListControl(AllianceMemberRoleType.Veteran));
		RankII = _scroll.AddChild(new AllianceMembersListControl(AllianceMemberRoleType.Officer));
		RankI = _scroll.AddChild(new AllianceMembersListControl(AllianceMemberRoleType.Leader));
	}

	private void HideMembers(DynamicControl scroll)
	{
		var amountOfVisible = 0;
		for (int i = 0, count = scroll.ChildCount; i < count; i++)
		{
			var memberBlock = scroll.GetChild(i) as AllianceMemberBlock;
			// The current user's own row is always hidden. With a null or empty search every other
			// member is shown; otherwise the lower-cased name must contain the search text, so
			// "ol" matches "Olaf".
			if (memberBlock == null || memberBlock.MemberData == null) { continue; }
			string name = DataHelper.GetUserName(memberBlock.MemberData.User).ToLowerInvariant();
			if (memberBlock.MemberData != null && memberBlock.MemberData.User.Id != Core.Game.User.Id)
			{
				if (_searchText == null || _searchText == string.Empty || name.IndexOf(_searchText) >= 0)
				{
					memberBlock.Visible = true;
					amountOfVisible++;
					continue;
				}
			}
			memberBlock.Visible = false;
		}
		// A group with no visible rows is hidden entirely, caption included.
		scroll.Visible = amountOfVisible > 0;
	}

	private void ToggleMaxMarchesMessage()
	{
		_warning.Visible = IsMaxMarches();
	}

	private void UpdateMembersList()
	{
		if (_members == null) { return; }
		_scroll.CleanChilds();
		_scroll.ResetPosition();
		CreateRanks();
		// A member whose role is none of the five listed cases gets no row.
		for (int i = 0; i < _members.Count; i++)
		{
			switch (_members[i].Role)
			{
				case AllianceMemberRoleType.Member:
					RankV.AddChild(new AllianceMemberBlock(_members[i]));
					break;
				case AllianceMemberRoleType.SeniorMember:
					RankIV.AddChild(new AllianceMemberBlock(_members[i]));
					break;
				case AllianceMemberRoleType.Veteran:
					RankIII.AddChild(new AllianceMemberBlock(_members[i]));
					break;
				case AllianceMemberRoleType.Officer:
					RankII.AddChild(new AllianceMemberBlock(_members[i]));
					break;
				case AllianceMemberRoleType.Leader:
					RankI.AddChild(new AllianceMemberBlock(_members[i]));
					break;
			}
		}
		ApplySearchFilter();
	}

	private void AllianceMemberRemovedHandler(Data.UserData usr)
	{
		if (!IsCreated || _members == null) { return; }

		// A new list is built instead of removing in place, so the list received with the alliance
		// data is not changed here.
		List<Data.AllianceMemberData> bufferList = new List<Data.AllianceMemberData>();
		foreach (Data.AllianceMemberData mem in _members)
		{
			if (mem.User.Id == usr.Id) { continue; }
			bufferList.Add(mem);
		}

		_members = bufferList;
		UpdateMembersList();
	}

	private void AllianceUpdateHandler(Data.AllianceData ally)
	{
		Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
	}

	private void AllianceInfoHandler(Data.AllianceData ally)
	{
		// Info for any alliance other than the user's current one is ignored. The list is kept
		// even before the control is created, but rows are built only once IsCreated is true.
		if (Core.Game.User.Alliance == null || ally.Id != Core.Game.User.Alliance.Id) { return; }
		_members = ally.Members.List;
		// string.Compare without options orders the names using the current culture.
		_members.Sort((mmb1, mmb2) => string.Compare(mmb1.User.Name, mmb2.User.Name));
	    if (!IsCreated) { return; }
	    UpdateMembersList();
	}

	private void AllianceMemberUpdateHandler(Data.AllianceMemberEventData data)
	{
		if (_members == null) { return; }
		data.List.ForEach(memberUpdate =>
		                  {
		                  	for (int i = 0; i < _members.Count; i++)
		                  	{
		                  		// Each update replaces the stored entry that has the same user id.
		                  		// Updates for users who are not in the list are dropped.
		                  		if (_members[i].User.Id == memberUpdate.User.Id)
		                  		{
		                  			_members[i] = memberUpdate;
		                  		}
		                  	}
		                  });
		UpdateMembersList();
	}

	private void MarchReturnedHandler(UpdateTypes type, Data.MarchEventData data)
	{
		// A change in the march queue can change whether the limit is reached, so the warning is
		// checked again.
		ToggleMaxMarchesMessage();
		Update();
	}

	private void SearchTextChangedHandler(string v)
	{
		// The text is lower-cased and compared with the last search, so repeating the same text
		// does not run the filter again.
		if (v == null) { return; }
		v = v.ToLower();
		if (v == _searchText) { return; }
		_searchText = v;
		ApplySearchFilter();
	}

	#region Private fields
	private const int Spacing = 10;
	private DynamicControl RankV;
	private DynamicControl RankIV;
	private DynamicControl RankIII;
	private DynamicControl RankII;
	private DynamicControl RankI;
    
	private MessageBlock _noMembersFoundMessage;
	private Scroll _scroll;
	private DynamicControl _layout;
	private SearchBlock _search;
	private MaxMarchesMessageBlock _warning;

	private List<Data.AllianceMemberData> _members;
	private string _searchText;
	#endregion
}
