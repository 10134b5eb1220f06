/*
 * Header row for the assault details view, adding speedup and cancel buttons to the assault list
 * row. The constructor picks the button prefab only when showButtons is true, and UpdateData
 * relabels the forces count and unlocks speedup while the assault travels. Cancelling goes through
 * a yes/no alert whose yes action closes the alert and then sends the cancel request.
 */
using EZData;

public class AssaultDetailsListTopItem : AssaultListItem
{
	// region Property
	private readonly Property<bool> _privateSpeedupBtnDisabledProperty = new Property<bool>();
	public Property<bool> SpeedupBtnDisabledProperty
	{
		get { return _privateSpeedupBtnDisabledProperty; }
	}
	
	public bool SpeedupBtnDisabled
	{
		get { return SpeedupBtnDisabledProperty.GetValue(); }
		set { SpeedupBtnDisabledProperty.SetValue(value); }
	}
	
	private readonly Property<bool> _privateCancelBtnDisabledProperty = new Property<bool>();
	public Property<bool> CancelBtnDisabledProperty
	{
		get { return _privateCancelBtnDisabledProperty; }
	}
	
	public bool CancelBtnDisabled
	{
		get { return CancelBtnDisabledProperty.GetValue(); }
		set { CancelBtnDisabledProperty.SetValue(value); }
	}

	public AssaultDetailsListTopItem(AssaultData assault, bool showButtons) : 
									base(assault, showButtons ? "Assault/AssaultDetailsListTopItem" : "Assault/AssaultListItem")
	{
		// Speedup starts locked, and only UpdateData unlocks it.
		SpeedupBtnDisabled = true;
	}

	public void CancelClick()
	{
		PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.AreYouSureCancelTheOnslaught, CancelAssault, Language.Common.Yes, PanelManager.Back, Language.Common.Noo, false);
	}

	void CancelAssault()
	{
		// Back runs first to dismiss the confirmation alert; then the cancel request for this
		// assault and the user's current city is sent.
		PanelManager.Back();

		Core.Server.Assault.CancelAssault(_assaultData.Id, Core.Game.User.CurrentCityId);
	}

	public void SpeedClick()
	{
		PanelManager.ShowMarchSpeedup(Core.Game.User.CurrentCityId, _assaultData.Key);
	}

	protected override void UpdateData()
	{
		base.UpdateData();

		MilitaryCount = "[553615]" + Language.OnslaughtMoreDetailed_Dialog.TotalForces + " [b][8E0802]" +
		                Helper.FormatNumberWithSeparator(_assaultData.CurrentUnits, 0, " ") + "/[-]" +
		                Helper.FormatNumberWithSeparator(_assaultData.MaxUnits, 0, " ") + "[-][/b]";
		// During SendToDestination speedup is enabled and cancel disabled; other statuses leave
		// both flags as they were.
		if (_assaultData.Status == Braredex.Vikings.Server.API.Dictionary.AssaultStatus.SendToDestination)
		{
			SpeedupBtnDisabled = false;
			CancelBtnDisabled = true;
		}
	}
}
