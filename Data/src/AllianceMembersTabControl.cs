/*
 * Lists the user's alliance members in five role sections, from chief down to veteran, sorted by
 * name within each. It first shows a loading item, subscribes to four alliance events and requests
 * the alliance info. The AllianceInfo reply stores and sorts the member list and rebuilds the
 * sections. Member-change events patch the stored list, while user-removal and alliance-update
 * events request the full info again. Clean removes all four subscriptions.
 */
using System.Collections.Generic;
using Data;
using static Language;
using Braredex.Vikings.Server.API;
using UnityEngine;

public class AllianceMembersTabControl : DynamicControl
{
	private DynamicControl RankV;

	private DynamicControl RankIV;

	private DynamicControl RankIII;

	private DynamicControl RankII;

	private DynamicControl RankI;

	private List<AllianceMemberData> _members;

	private Scroll _scroll;

	/// <summary>
	/// Loading placeholder shown until the first rebuild, which cleans it and sets this to null.
	/// </summary>
	private MailLoadMore _isLoading;

	public AllianceMembersTabControl()
		: base("EmptyControlWithBackground")
	{
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.AllianceManager.AllianceMemberChanged -= AllianceMemberUpdateHandler;
		Core.Server.Alliance.AllianceInfo -= AllianceInfoHandler;
		Core.Server.Alliance.AllianceRemoveUser -= AllianceRemoveUserHandler;
		Core.Server.Alliance.AllianceUpdate -= AllianceUpdateHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = (IsFlexibleHeight = true);
		AddChild(new VBorderSpacingControl(14));
		_scroll = AddChild<Scroll>();
		_scroll.DisableInvisibleItems = true;
		AddChild(new VBorderSpacingControl(14));
		_isLoading = _scroll.AddChild<MailLoadMore>();
		_isLoading.LoadingText = Mail_Dialog.LoadingMessages;
		_isLoading.IsWaiting = true;
		Core.Server.Alliance.AllianceInfo += AllianceInfoHandler;
		Core.Game.AllianceManager.AllianceMemberChanged += AllianceMemberUpdateHandler;
		Core.Server.Alliance.AllianceRemoveUser += AllianceRemoveUserHandler;
		Core.Server.Alliance.AllianceUpdate += AllianceUpdateHandler;
		// Requested after subscribing, so the AllianceInfo reply is handled.
		Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
	}

	private void UpdateMembersList()
	{
		// Nothing is built until the first matching AllianceInfo reply has stored a list.
		if (_members == null)
		{
			return;
		}
		if (_isLoading != null)
		{
			_isLoading.Clean();
			_isLoading = null;
		}
		// Each rebuild removes every row and section and scrolls back to the top.
		_scroll.CleanChilds();
		_scroll.ResetPosition(Vector2.zero);
		RankV = _scroll.AddChild(new AllianceRoleListControl(AllianceMemberRoleType.CHIEF));
		RankIV = _scroll.AddChild(new AllianceRoleListControl(AllianceMemberRoleType.SENIOR));
		RankIII = _scroll.AddChild(new AllianceRoleListControl(AllianceMemberRoleType.ELDER));
		RankII = _scroll.AddChild(new AllianceRoleListControl(AllianceMemberRoleType.NOBLE));
		RankI = _scroll.AddChild(new AllianceRoleListControl(AllianceMemberRoleType.VETERAN));
		// A member whose role is not one of the five is not shown.
		for (int i = 0; i < _members.Count; i++)
		{
			switch (_members[i].Role)
			{
			case AllianceMemberRoleType.CHIEF:
				RankV.AddChild(new AllianceMemberInfoControl(_members[i], false));
				break;
			case AllianceMemberRoleType.SENIOR:
				RankIV.AddChild(new AllianceMemberInfoControl(_members[i], false));
				break;
			case AllianceMemberRoleType.ELDER:
				RankIII.AddChild(new AllianceMemberInfoControl(_members[i], false));
				break;
			case AllianceMemberRoleType.NOBLE:
				RankII.AddChild(new AllianceMemberInfoControl(_members[i], false));
				break;
			case AllianceMemberRoleType.VETERAN:
				RankI.AddChild(new AllianceMemberInfoControl(_members[i], false));
				break;
			}
		}
		RankV.Update();
		RankIV.Update();
		RankIII.Update();
		RankII.Update();
		RankI.Update();
		// Sections with no members are hidden.
		RankV.Visible = RankV.ChildCount > 0;
		RankIV.Visible = RankIV.ChildCount > 0;
		RankIII.Visible = RankIII.ChildCount > 0;
		RankII.Visible = RankII.ChildCount > 0;
		RankI.Visible = RankI.ChildCount > 0;
		_scroll.Update();
		Update();
	}

	private void AllianceInfoHandler(AllianceData ally)
	{
		// Replies for any other alliance, or while the user has no alliance, are ignored.
		if (Core.Game.User.Alliance != null && ally.Id == Core.Game.User.Alliance.Id)
		{
			_members = ally.Members.List;
			// Sorted here only, with a culture-aware name comparison; later in-place updates keep
			// this order.
			_members.Sort(delegate(AllianceMemberData mmb1, AllianceMemberData mmb2)
			{
				return string.Compare(mmb1.User.Name, mmb2.User.Name);
			});
			// Before creation the list is only stored, and it is shown on a later rebuild.
			if (IsCreated)
			{
				UpdateMembersList();
			}
		}
	}

	private void AllianceMemberUpdateHandler(AllianceMemberEventData data)
	{
		if (_members == null)
		{
			return;
		}
		data.List.ForEach(delegate(AllianceMemberData memberUpdate)
		{
			// Entries are matched by user id and replaced. Updates for users not in the list are
			// dropped, and the list is not sorted again.
			for (int i = 0; i < _members.Count; i++)
			{
				if (_members[i].User.Id == memberUpdate.User.Id)
				{
					_members[i] = memberUpdate;
				}
			}
		});
		UpdateMembersList();
	}

	private void AllianceRemoveUserHandler()
	{
		// Rather than removing the user locally, the full alliance info is fetched again, and its
		// reply rebuilds the list.
		Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
	}

	private void AllianceUpdateHandler(AllianceData v)
	{
		Core.Game.AllianceManager.GetAllianceInfo(Core.Game.User.Alliance.Id);
	}
}
