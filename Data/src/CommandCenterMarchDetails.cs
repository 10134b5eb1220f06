/*
 * Builds a scrolling detail screen for one march, own or foreign. It first re-fetches the march
 * and leaves the screen if the march no longer exists. It then stacks a summary block and one of
 * three bodies: an unknown-army notice, the army with an expandable report for own marches, or a
 * resources block for support marches. Later update events hide that resources block once the
 * march is fighting or returning, and close the screen when the march is removed.
 */
using System.Collections.Generic;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using Braredex.Vikings.Server.API;

public class CommandCenterMarchDetails : MarchControl
{
	private Scroll _scroll;

	private MarchDetailResources _marchDetailResources;

	private ReportMailDetails _details;
	private ReportArmyDetailsInformation _detailsInformation;

	public CommandCenterMarchDetails(Data.MarchBaseData march) : base(march, "EmptyControlWithBackground")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		IsFlexibleWidth = IsFlexibleHeight = true;

		// Own and foreign marches come from different lookups, both keyed by the city id and the
		// march's timer key.
		var marchData = IsMyMarch ? (Data.MarchBaseData)DataHelper.GetMarchData(Data.CityId, MarchBase.TimerKey) :
							DataHelper.GetForeignMarchData(Data.CityId, MarchBase.TimerKey);

		// A null result means the march is already gone, so the panel goes back before any child
		// control is added.
		if(marchData == null)
		{
			PanelManager.Back();
			return;
		}
		
		AddChild(new VBorderSpacingControl(10));
		_scroll = AddChild<Scroll>();
		AddChild(new VBorderSpacingControl(12));

		_scroll.AddChild(new MarchDetailsInfo(MarchBase));

		// The army cannot be shown when the check on value 7 fails, so only a placeholder goes in,
		// plus the building shortcut for foreign assaults.
		if(!DataHelper.CanShowMarchValue(MarchBase, 7))
		{
			var watchtowerBulding = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, marchData.CityId);
			_scroll.AddChild<MarchDetailsNoArmy>();

			if(MarchBase.Type == MarchType.assault_id && MarchBase is Data.ForeignMarchData && watchtowerBulding.Level < 21)
				_scroll.AddChild(new GoToBuildingBlock());
		}
		else if(MarchBase.Type != MarchType.support_id)
		{
			_scroll.AddChild(new MarchDetailsArmy(MarchBase)); // армия

			var watchtowerBulding = DataHelper.GetBuildingByType(DictionaryInfo.BuildingType.Watchtower, marchData.CityId);

			_scroll.AddChild(new VBorderSpacingControl(7));

			// The expandable report is built only for own marches, so _details and
			// _detailsInformation stay null for foreign ones.
			if(!(MarchBase is Data.ForeignMarchData))
			{
				_details = _scroll.AddChild(new ReportMailDetails(true)) as ReportMailDetails;
				// Each state change of the report header toggles the information block through
				// DetailsChangedHandler.
				_details.StateChanged += DetailsChangedHandler;
				_detailsInformation = _scroll.AddChild(new ReportArmyDetailsInformation(MarchBase)) as ReportArmyDetailsInformation;
			}

			if(MarchBase.Type == MarchType.assault_id && MarchBase is Data.ForeignMarchData && watchtowerBulding.Level < 21)
				_scroll.AddChild(new GoToBuildingBlock());
			
		}
		else // выводим только информацию о ресурсах
		{
			_marchDetailResources = new MarchDetailResources(MarchBase);
			_scroll.AddChild(_marchDetailResources);
		}
	}

	private void DetailsChangedHandler(bool visible)
	{
		// The prior lock state is kept so this handler only releases a lock it took itself,
		// leaving an outer caller's lock in place.
		var oldLock = IsUpdateLocked;

		if(!oldLock)
			LockUpdate();

		_detailsInformation.Toggle();

		// When the block is not in its forward state, the scroll is reset to its start.
		if(!_detailsInformation.Forward)
			_scroll.ResetPosition();

		if(!oldLock)
			LockUpdate(false);
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key)
	{
		if(MarchBase == null)
			return;

		// _marchDetailResources exists only when CreateControls took the support branch.
		if(_marchDetailResources != null)
		{
			if(MarchBase.Direction == MarchDirection.Fight || MarchBase.Direction == MarchDirection.Save)
				_marchDetailResources.Visible = false;
		}

		if(type != UpdateTypes.Remove)
			return;

		PanelManager.BackWithAlert();
	}

	protected override void ForeignMarchChanged(UpdateTypes type, int cityId, int key)
	{
		if(type != UpdateTypes.Remove)
			return;

		PanelManager.BackWithAlert();
	}
}
