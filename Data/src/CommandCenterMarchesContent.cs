/*
 * Lists the active marches of the panel's city in a scroll and keeps that list, the tab counter
 * and an empty placeholder current as march events arrive. CreateControls builds the layout and
 * fills the scroll through UpdateData. The MarchChanged and ForeignMarchChanged overrides add new
 * items and re-sort them. Items are created only through AddMarch, so the scroll and CountMarches
 * both apply the CanAddMarch filter. A click on an item opens either the assault info or the march
 * details.
 */
using System.Collections.Generic;
using Data;
using Braredex.Vikings.Server.API;
public class CommandCenterMarchesContent : MarchControl
{
	/// <summary>
	/// Created in CreateControls, so it is null until then. The event handlers check IsCreated
	/// before they use it.
	/// </summary>
	private Scroll _scroll;
	private DynamicControl _messageBlock;

	public CommandCenterMarchesContent() : base(null, "EmptyControlWithBackground")
	{
	}

	public TabButton TabButton
	{
		get;
		set;
	}

	public void UpdateCounter()
	{
		// The tab button is assigned from outside and may be absent, so the counter update is
		// skipped in that case.
		if(null == TabButton) {
			return;
		}
		TabButton.Counter = CountMarches();
		TabButton.UpdateCounter();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;

		AddChild(new SpacingControl(0, 15));
		AddChild(new CommandCenterTabDescriptionControl(Language.CommandCenter_Dialog.TabMarchesAllowsYouToLookThroughInformationAboutAllActiveMarches));
		_messageBlock = AddChild(new HospitalMessageBlock(Language.CommandCenter_Dialog.NoMarches));
		AddChild(new SpacingControl(0, 7));
		_scroll = AddChild<Scroll>();
		_scroll.LeftMargin = 1;
		AddChild(new SpacingControl(0, 12));
		UpdateData();
		SwitchPlaceholderVisibility();
	}

	private void UpdateData()
	{
		// Clears the scroll and rebuilds it from the city's own marches followed by its foreign
		// marches. The items are then sorted and the scroll is scrolled back to its start.
		_scroll.CleanChilds();
		CityData cityData = Data.City;
		foreach(var i in cityData.March) {
			AddMarch(i.Value);
		}

		foreach(var i in cityData.ForeignMarch) {
			AddMarch(i.Value);
		}
		UpdateMarches();
		_scroll.ResetPosition();
	}

	/// <summary>
	/// A march is listed only if DataHelper allows showing it and it is heading toward a target or
	/// returning. Marches in any other direction are left out.
	/// </summary>
	private bool CanAddMarch(MarchBaseData data)
	{
		if(!DataHelper.CanShowMarchValue(data, 1)) {
			return false;
		}
		return data.Direction == MarchDirection.Toward || data.Direction == MarchDirection.Return;
	}

	private bool AddMarch(MarchBaseData data)
	{
		if(!CanAddMarch(data)) {
			return false;
		}
		CommandCenterMarchItem marchItem = new CommandCenterMarchItem(data);
		marchItem.Clicked += HandleMarchItemClicked;
		_scroll.AddChild(marchItem);
		return true;
	}

	/// <summary>
	/// An assault march is looked up in the user's current city by its AssaultId and opened as
	/// assault info. Every other march opens its own detail panel.
	/// </summary>
	private void HandleMarchItemClicked(MarchBaseData march)
	{
		if(march.IsAssault) {
			CityData city = Core.Game.User.GetCity(Core.Game.User.CurrentCityId);
			AssaultData assaultData = city.Assault[march.AssaultId];
			PanelManager.OpenAssaultInfo(assaultData);
			return;
		}
		PanelManager.OpenMarchDetails(march);
	}

	/// <summary>
	/// Linear scan of the scroll for an item whose march key matches. Children that are not
	/// MarchInfoBase, or that have no march, are skipped.
	/// </summary>
	private bool MarchItemExist(int key)
	{
		for(int i = 0; i < _scroll.ChildCount; i++) {
			MarchInfoBase child = _scroll.GetChild(i) as MarchInfoBase;
			if(child == null) {
				continue;
			}
			if(child.March == null) {
				continue;
			}
			if(child.March.Key == key) {
				return true;
			}
		}
		return false;
	}

	private void UpdateMarches()
	{
		// Children that are not march items sort first. Returning marches go after all other
		// directions, and within each group items run by ascending remaining time. Example: Toward
		// 30, Return 10 and Toward 5 become Toward 5, Toward 30, Return 10.
		_scroll.SortChilds((a, b) => {
			CommandCenterMarchItem marchItem1 = a as CommandCenterMarchItem;
			CommandCenterMarchItem marchItem2 = b as CommandCenterMarchItem;
			if(null == marchItem1 && null == marchItem2) {
				return 0;
			}
			if(null == marchItem1) {
				return -1;
			}
			if(null == marchItem2) {
				return 1;
			}
			if(marchItem1.MarchBase.Direction == MarchDirection.Return) {
				if(marchItem2.MarchBase.Direction != MarchDirection.Return) {
					return 1;
				}
			} else if(marchItem2.MarchBase.Direction == MarchDirection.Return) {
				return -1;
			}
			return (int)(marchItem1.MarchBase.RemainingTime - marchItem2.MarchBase.RemainingTime);
		});
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		// The counter and placeholder are refreshed before the guard, so the tab stays correct
		// even while the content is not created.
		UpdateCounter();
		SwitchPlaceholderVisibility();
		if(!IsCreated || cityId != Data.CityId) {
			return;
		}
		if(type == UpdateTypes.Remove) {
			return;
		}
		// An update for a march that is already listed needs no new item.
		if(type == UpdateTypes.Update && MarchItemExist(key)) {
			return;
		}
		CityData city = Data.City;
		// Reached for inserts and for updates of unlisted marches. A march that fails CanAddMarch
		// leaves the order unchanged, so the sort is skipped.
		if(!AddMarch(city.March[key])) {
			return;
		}
		UpdateMarches();
	}

	protected override void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
	{
		UpdateCounter();
		SwitchPlaceholderVisibility();
		if(!IsCreated || cityId != Data.CityId) {
			return;
		}
		// Only an insert adds a foreign march. Updates and removals fall through to a re-sort
		// alone.
		if(type == UpdateTypes.Insert) {
			CityData city = Data.City;
			if(!AddMarch(city.ForeignMarch[key])) {
				return;
			}
		}
		UpdateMarches();
	}

	private int CountMarches()
	{
		// Counts from the user's current city with the same filter used for the listed items.
		CityData city = Core.Game.User.CurrentCity;
		int count = 0;
		foreach(var i in city.March) {
			count += CanAddMarch(i.Value) ? 1 : 0;
		}
		foreach(var i in city.ForeignMarch) {
			count += CanAddMarch(i.Value) ? 1 : 0;
		}
		return count;
	}

	private void SwitchPlaceholderVisibility()
	{
		// Guards against march events that arrive before CreateControls has created the block.
		if(null == _messageBlock) {
			return;
		}
		_messageBlock.Visible = CountMarches() == 0;
	}
}
