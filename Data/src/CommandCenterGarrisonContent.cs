/*
 * Shows the current city's stationed own marches and all its reinforcements as rows in a scroll,
 * each row followed by a spacer. A "no garrisons" block is visible only when the count is zero.
 * CreateControls builds the layout, fills the list and sets the block. The event handlers then add
 * new rows and refresh the tab counter and the block, while the rows remove themselves. The
 * counter and block read Core.Game.User.CurrentCity, while the list is built from Data.City.
 */
using System.Collections.Generic;

using UnityEngine;

public class CommandCenterGarrisonContent : MarchControl
{
	private Scroll _scroll;
	private HospitalMessageBlock _hospitalMessageBlock;

	public CommandCenterGarrisonContent()
		: base()
	{
	}

	public TabButton TabButton
	{
		get;
		set;
	}

	/// <summary>
	/// Does nothing until the owner assigns TabButton.
	/// </summary>
	public void UpdateCounter()
	{
		if (TabButton == null)
		{
			return;
		}

		TabButton.Counter = CountMarches();
		TabButton.UpdateCounter();
	}

	protected override void SubscribeInternal()
	{
		base.SubscribeInternal();

		Core.Game.MarchManager.ReinforceChanged += ReinforceChangedHandler;
	}

	protected override void UnsubscribeInternal()
	{
		base.UnsubscribeInternal();

		Core.Game.MarchManager.ReinforceChanged -= ReinforceChangedHandler;
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		IsFlexibleWidth = IsFlexibleHeight = true;

		AddChild(new SpacingControl(0, 15));
		AddChild(new CommandCenterTabDescriptionControl(Language.CommandCenter_Dialog.GarrisonsIsForcesEngagedInResourceProductionInLocationsOrSentInReinforcementToOtherPlayers));

		// Kept in a field so SwitchPlaceholderVisibility can toggle it. It is null until here, and
		// the subscription made by the base constructor can deliver events earlier.
		_hospitalMessageBlock = new HospitalMessageBlock(Language.CommandCenter_Dialog.NoGarrisons);
		AddChild(_hospitalMessageBlock);
		AddChild(new SpacingControl(0, 7));

		_scroll = this.AddChild<Scroll>();
		AddChild(new SpacingControl(0, 12));

		UpdateData();

		// The base constructor has already subscribed, and the _subscribed flag makes this call a
		// no-op then. It only subscribes again after Clean has unsubscribed.
		Subscribe();

		SwitchPlaceholderVisibility();
	}

	private void UpdateData()
	{
		_scroll.CleanChilds();

		CityData city = Data.City;

		foreach (KeyValuePair<int, Data.MarchData> item in city.March)
		{
			AddMarch(item.Value);
		}

		foreach (KeyValuePair<int, Data.ReinforceData> item in city.ReinforceMarch)
		{
			AddReinforce(item.Value);
		}

		_scroll.ResetPosition(new Vector2());
	}

	private bool CanAddMarch(Data.MarchBaseData data)
	{
		if (!DataHelper.CanShowMarchValue(data))
		{
			return false;
		}

		// Only marches whose direction is Stay count as garrisons, after the shared visibility
		// check.
		return data.Direction == Braredex.Vikings.Server.API.MarchDirection.Stay;
	}

	private void AddMarch(Data.MarchBaseData data)
	{
		if (!CanAddMarch(data))
		{
			return;
		}

		CommandCenterGarrisonMarchItem item = new CommandCenterGarrisonMarchItem(data);
		item.Clicked += PanelManager.OpenMarchDetails;
		_scroll.AddChild(item);
		_scroll.AddChild(new SpacingControl(1, 4));
	}

	private void AddReinforce(Data.ReinforceData data)
	{
		CommandCenterGarrisonReinforceItem item = new CommandCenterGarrisonReinforceItem(data);
		item.Clicked += PanelManager.OpenReinforceDetails;
		_scroll.AddChild(item);
		_scroll.AddChild(new SpacingControl(1, 7));
	}

	/// <summary>
	/// Counter and block are refreshed on every event, even one for another city. The list only
	/// grows on an Update for a march of this city that is not yet listed, such as one that
	/// switched to Stay; removal is left to the row itself.
	/// </summary>
	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		UpdateCounter();
		SwitchPlaceholderVisibility();

		if (Data == null)
		{
			return;
		}

		if (cityId != Data.CityId)
		{
			return;
		}

		if (type != UpdateTypes.Update)
		{
			return;
		}

		if (MarchItemExist(key))
		{
			return;
		}

		AddMarch(Data.City.March[key]);

		Update();
	}

	/// <summary>
	/// Linear scan. Children that are not MarchInfoBase, such as reinforce rows, are skipped.
	/// </summary>
	private bool MarchItemExist(int key)
	{
		for (int i = 0; i < _scroll.ChildCount; i++)
		{
			MarchInfoBase item = _scroll.GetChild(i) as MarchInfoBase;
			if (item == null)
			{
				continue;
			}

			if (item.March == null)
			{
				continue;
			}

			if (item.March.Key == key)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Only Add grows the list here; updates and removals are handled by each reinforce row. The
	/// additions for every key in list are made between LockUpdate(true) and LockUpdate(false).
	/// </summary>
	private void ReinforceChangedHandler(UpdateTypes type, int cityId, List<int> list)
	{
		UpdateCounter();
		SwitchPlaceholderVisibility();

		if (Data == null || Data.CityId != cityId)
		{
			return;
		}

		if (type != UpdateTypes.Add)
		{
			return;
		}

		LockUpdate(true);

		foreach (int item in list)
		{
			AddReinforce(Data.City.ReinforceMarch[item]);
		}

		_scroll.ResetPosition(new Vector2());

		LockUpdate(false);
	}

	/// <summary>
	/// Example: three own marches, two of them Stay and showable, plus two reinforcements give 2 +
	/// 2 = 4.
	/// </summary>
	private int CountMarches()
	{
		CityData data = Core.Game.User.CurrentCity;

		int result = 0;
		foreach (KeyValuePair<int, Data.MarchData> item in data.March)
		{
			result += CanAddMarch(item.Value) ? 1 : 0;
		}

		result += data.ReinforceMarch.Count;

		return result;
	}

	private void SwitchPlaceholderVisibility()
	{
		if (_hospitalMessageBlock == null)
		{
			return;
		}

		_hospitalMessageBlock.Visible = CountMarches() == 0;
	}
}
