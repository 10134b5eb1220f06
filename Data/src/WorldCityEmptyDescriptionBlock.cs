/*
 * Dialog for moving the player's city to the selected empty location. CreateControls chooses
 * between the novice moving item and the regular one, fills the texts, and subscribes to alliance
 * changes; Clean removes that subscription. Use spends an owned item after confirmation, leaving
 * the alliance first when a novice move crosses kingdoms. BuyAndUse pays gold instead. Both send a
 * server replace command and set _waitingForUse, and WaitUseCommandHandler clears the flag and
 * closes the dialog when the command ends.
 */
using Data;
using DictionaryInfo;
using EZData;
using static Language;
using Braredex.Vikings.Server.API.Dictionary;
using Server;

public class WorldCityEmptyDescriptionBlock : WorldLocationDescriptionBlock
{
	/// <summary>
	/// Set when the target is in another kingdom, the user owns no novice item, and the castle
	/// level is 5 or lower. It forces hasItem to true, turns the Use button into Close, and
	/// replaces the description with a missing-item warning.
	/// </summary>
	private bool _noNoviceItems;

	/// <summary>
	/// True between sending a replace command and its first non-Default waiting notification. Use
	/// does nothing while it is set.
	/// </summary>
	private bool _waitingForUse;

	private readonly Property<string> _privateCountProperty = new Property<string>();

	private readonly Property<string> _privateTownNameLabelProperty = new Property<string>();

	private readonly Property<string> _privateTownNameMaxCharsLabelProperty = new Property<string>();

	private readonly Property<string> _privateTownNameInputProperty = new Property<string>();

	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();

	private readonly Property<string> _privatePriceProperty = new Property<string>();

	private readonly Property<string> _privateRenameTownItemDescriptionProperty = new Property<string>();

	private readonly Property<bool> _privatehasItemProperty = new Property<bool>();

	public WorldCityEmptyDescriptionBlock() : base("BuildingsPanel/Castle/ChangeTownPositionDialog")
	{
	}

	public override Point PreferableSize => new Point(526, 252);

	public Property<string> CountProperty => _privateCountProperty;

	public string Count
	{
		get => CountProperty.GetValue();
		set => CountProperty.SetValue(value);
	}

	public Property<string> TownNameLabelProperty => _privateTownNameLabelProperty;

	public string TownNameLabel
	{
		get => TownNameLabelProperty.GetValue();
		set => TownNameLabelProperty.SetValue(value);
	}

	public Property<string> TownNameMaxCharsLabelProperty => _privateTownNameMaxCharsLabelProperty;

	public string TownNameMaxCharsLabel
	{
		get => TownNameMaxCharsLabelProperty.GetValue();
		set => TownNameMaxCharsLabelProperty.SetValue(value);
	}

	public Property<string> TownNameInputProperty => _privateTownNameInputProperty;

	public string TownNameInput
	{
		get => TownNameInputProperty.GetValue();
		set => TownNameInputProperty.SetValue(value);
	}

	public Property<string> BuyAndUseButtonTextProperty => _privateBuyAndUseButtonTextProperty;

	public string BuyAndUseButtonText
	{
		get => BuyAndUseButtonTextProperty.GetValue();
		set => BuyAndUseButtonTextProperty.SetValue(value);
	}

	public Property<string> UseButtonTextProperty => _privateUseButtonTextProperty;

	public string UseButtonText
	{
		get => UseButtonTextProperty.GetValue();
		set => UseButtonTextProperty.SetValue(value);
	}

	public Property<string> PriceProperty => _privatePriceProperty;

	public string Price
	{
		get => PriceProperty.GetValue();
		set => PriceProperty.SetValue(value);
	}

	public Property<string> RenameTownItemDescriptionProperty => _privateRenameTownItemDescriptionProperty;

	public string RenameTownItemDescription
	{
		get => RenameTownItemDescriptionProperty.GetValue();
		set => RenameTownItemDescriptionProperty.SetValue(value);
	}

	public Property<bool> hasItemProperty => _privatehasItemProperty;

	public bool hasItem
	{
		get => hasItemProperty.GetValue();
		set => hasItemProperty.SetValue(value);
	}

	protected override void CreateControls()
	{
		base.CreateControls();

		var item = DataHelper.GetItemInfo(ItemType.CityMoving);
		var itemData = DataHelper.GetUserItem(ItemType.CityMoving);
		var noobieItem = DataHelper.GetItemInfo(ItemType.CityMovingNoobie);
		var userNoobieItem = DataHelper.GetUserItem(ItemType.CityMovingNoobie);
		// The novice item wins whenever the user owns at least one, whatever the kingdom. Without
		// one, a target in another kingdom hides the block when the castle level is above 5. At
		// level 5 or lower it shows the warning naming the novice item. A target in the same
		// kingdom keeps the regular item.
		if (userNoobieItem != null && userNoobieItem.Count > 0)
		{
			item = noobieItem;
			itemData = userNoobieItem;
		}
		else if (Data.WorldLocation.Point.Z != Core.Game.User.CurrentCity.KingdomId)
		{
			if (Core.Game.User.CurrentCity.Castle.Level > 5)
			{
				Visible = false;
			}
			else
			{
				RenameTownItemDescription = string.Format(
					"[FF0007]" + Language.Locations_Dialog.RequiredItemsIsMissing,
					"[FFFAAD][b]" + (string)Language.Items.Name[noobieItem.Id] + "[/b][-][-]");
				_noNoviceItems = true;
			}
		}

		SetImage(ImageProperty, item.IconURL);

		if (!_noNoviceItems)
		{
			RenameTownItemDescription = "[dca563]" + string.Format(
				Language.Locations_Dialog.WithHelpOfItemYouAtAnyMomentCanMoveYourCity,
				"[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
		}

		// num is 0 when the user lacks the chosen item; two items give "... x2". hasItem is also
		// true in the missing-novice case, where Use only closes the dialog.
		var num = itemData != null ? itemData.Count : 0;
		Count = Language.ItemsOfResourseReplenishment_Dialog.PlayerHas + " x" + num;
		hasItem = num > 0 || _noNoviceItems;
		// The price comes from whichever item was chosen above, so it is the novice item's price
		// when that item is used.
		Price = Helper.FormatNumberWithSeparator(item.RealMoney, 0, ",");
		TownNameLabel = Language.Stronghold_Dialog.NameOfCity;
		TownNameMaxCharsLabel = Language.Stronghold_Dialog.MaxLengthOfCityName20symbols;
		TownNameInput = Core.Game.User.CurrentCity.Name;
		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = _noNoviceItems ? Language.Common.Close : Language.Common.Apply;
		// The subscription is paired with its removal in Clean.
		Core.Game.AllianceManager.AllianceChanged += AllianceInfoChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.AllianceManager.AllianceChanged -= AllianceInfoChangedHandler;
	}

	public void BuyAndUse()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}

		// Always priced from the regular CityMoving item. With too little gold, the item id is
		// recorded as the deposit trigger and the bank is offered. Otherwise CheckCityMove must
		// pass before the confirmation dialog opens.
		var item = DataHelper.GetItemInfo(ItemType.CityMoving);
		if (Core.Game.User.Money < item.RealMoney)
		{
			var triggerType = DepositTriggerType.MoveCityScreen;
			string[] param = { item.Id.ToString() };
			BillingStatistics.SetTriggerType(triggerType, param);
			PanelManager.OpenAlertDialog(Message.Attention, Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, PanelManager.OpenBank, Common.Yes,
				PanelManager.Back, Common.Noo);
		}
		else
		{
			if (!Core.Game.CityManager.CheckCityMove(Data.CityId))
			{
				return;
			}

			var title = Common.Yes;
			PanelManager.OpenAlertDialog(Message.Attention,
				Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
				delegate
				{
					SoundManager.Instance.PlaySoundByName("city_moved");
					// Sends the paid replace command and starts waiting before the dialog is
					// closed.
					ReplaceCityForMoney();
					PanelManager.Back();
				}, title, PanelManager.Back, Common.Noo);
		}
	}

	public void Use()
	{
		if (PanelManager.Instance.IsPanelOpening)
		{
			return;
		}

		if (_waitingForUse)
		{
			return;
		}

		if (_noNoviceItems)
		{
			PanelManager.Back();
			return;
		}

		// The novice item is checked first, so it is spent ahead of the regular one.
		var userItemData = DataHelper.GetUserItem(ItemType.CityMovingNoobie);
		if (!Core.Game.CityManager.CheckCityMove(Data.CityId))
		{
			return;
		}

		if (userItemData != null && userItemData.Count > 0)
		{
			var userAlliance = Core.Game.User.Alliance;
			// A move to another kingdom while in an alliance with a non-zero id must leave the
			// alliance first. The "waitLeaveAlliance" flag lets AllianceInfoChangedHandler finish
			// the move once the alliance is gone.
			if (Data.City.KingdomId != Data.WorldLocationPoint.Z && userAlliance != null &&
				userAlliance.Id != 0)
			{
				PanelManager.OpenMoveCityWithAllianceDialog(delegate
				{
					Data.Set("waitLeaveAlliance", true);
					Core.Game.AllianceManager.LeaveAlliance();
				});
			}
			else
			{
				var title = Common.Yes;
				PanelManager.OpenAlertDialog(Message.Attention,
					Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
					delegate
					{
						SoundManager.Instance.PlaySoundByName("city_moved");
						ReplaceKingdomCity();
						PanelManager.Back();
					}, title, PanelManager.Back, Common.Noo);
			}
		}
		else
		{
			var title2 = Common.Yes;
			// Regular item path: ReplaceCity with false, which is the unpaid variant of the call
			// BuyAndUse makes with true.
			PanelManager.OpenAlertDialog(Message.Attention,
				Message.YourCityWillBeRelocatedToNewPlaceOnGlobalMapYouSureYouWantToProceedWithRelocating,
				delegate
				{
					SoundManager.Instance.PlaySoundByName("city_moved");
					ReplaceCity();
					PanelManager.Back();
				}, title2, PanelManager.Back, Common.Noo);
		}
	}

	private void ReplaceKingdomCity()
	{
		// Unlike ReplaceCity, this passes the target's Z as well as X and Y, so the city can move
		// to another kingdom.
		Core.Server.City.ReplaceKingdomCity(Core.Game.User.CurrentCityId, Data.WorldLocationPoint.X,
			Data.WorldLocationPoint.Y, Data.WorldLocationPoint.Z);
		_waitingForUse = true;
		// One subscription is added per command, and WaitUseCommandHandler removes it.
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void ReplaceCity()
	{
		Core.Server.City.ReplaceCity(Core.Game.User.CurrentCityId, Data.WorldLocationPoint.X,
			Data.WorldLocationPoint.Y, false);
		_waitingForUse = true;
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void ReplaceCityForMoney()
	{
		Core.Server.City.ReplaceCity(Core.Game.User.CurrentCityId, Data.WorldLocationPoint.X,
			Data.WorldLocationPoint.Y, true);
		_waitingForUse = true;
		BasePlugin.Waiting += WaitUseCommandHandler;
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Default notifications are ignored. Any other type ends the wait and unsubscribes. Only
		// End closes the panel, so other types leave the dialog open.
		if (command == CommandWaitingType.Default)
		{
			return;
		}

		_waitingForUse = false;
		BasePlugin.Waiting -= WaitUseCommandHandler;
		if (command == CommandWaitingType.End)
		{
			PanelManager.Back();
		}
	}

	private void AllianceInfoChangedHandler(UpdateTypes v)
	{
		// The flag lives in Data and is set by the leave-alliance confirmation. Other alliance
		// changes are ignored until the user has no alliance, meaning null or id 0.
		var @bool = Data.Get<bool>("waitLeaveAlliance");
		if (!@bool)
		{
			return;
		}

		if (Core.Game.User.Alliance != null && Core.Game.User.Alliance.Id != 0)
		{
			return;
		}

		// The flag is cleared before the move is scheduled, so a further alliance change cannot
		// trigger a second move. The move then runs one frame later instead of inside this
		// notification.
		Data.Set("waitLeaveAlliance", false);
		Helper.Wait1Frame(ReplaceKingdomCity);
	}
}
