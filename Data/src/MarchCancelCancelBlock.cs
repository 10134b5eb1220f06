/*
 * Offers cancelling an outbound march by using the march-return item, either from stock or by
 * buying it. CreateControls fills the item image, description, owned count, price and button
 * texts. UpdateData shows the block only while the march is outbound, and it runs again on every
 * march change. BuyAndUse and Use send Core.Server.March.Cancel and subscribe
 * WaitUseCommandHandler. The _waitingForUse flag blocks repeated requests until that handler sees
 * a command other than None and unsubscribes.
 */
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using Vikings.Framework;

public class MarchCancelCancelBlock : MarchControl {
	/// <summary>
	/// True from sending a cancel request until WaitUseCommandHandler receives a non-None command.
	/// While it is true, both buttons return without doing anything.
	/// </summary>
	protected bool _waitingForUse;

	/// <summary>
    ///  публичный конструктор. срабатывает на создание данного класса
    /// </summary>
    public MarchCancelCancelBlock(Data.MarchBaseData march)
        : base(march, "MarchCancel/CancelBlock") {
	}

	#region Binds

	private readonly Property<string> _privateItemDescriptionProperty = new Property<string>();
	public Property<string> ItemDescriptionProperty {
		get { return _privateItemDescriptionProperty; }
	}

	public string ItemDescription {
		get { return ItemDescriptionProperty.GetValue(); }
		set { ItemDescriptionProperty.SetValue(value); }
	}

	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();
	public Property<Texture2D> ImageProperty
	{
		get { return _privateImageProperty; }
	}

	public Texture2D Image
	{
		get { return ImageProperty.GetValue(); }
		set { ImageProperty.SetValue(value); }
	}

	private readonly Property<int> _privateCountProperty = new Property<int>();
	public Property<int> CountProperty {
		get { return _privateCountProperty; }
	}

	public int Count {
		get { return CountProperty.GetValue(); }
		set { CountProperty.SetValue(value); }
	}

	private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();
	public Property<string> BuyAndUseButtonTextProperty {
		get { return _privateBuyAndUseButtonTextProperty; }
	}

	public string BuyAndUseButtonText {
		get { return BuyAndUseButtonTextProperty.GetValue(); }
		set { BuyAndUseButtonTextProperty.SetValue(value); }
	}

	private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();
	public Property<string> UseButtonTextProperty {
		get { return _privateUseButtonTextProperty; }
	}

	public string UseButtonText {
		get { return UseButtonTextProperty.GetValue(); }
		set { UseButtonTextProperty.SetValue(value); }
	}

	private readonly Property<int> _privatePriceProperty = new Property<int>();
	public Property<int> PriceProperty {
		get { return _privatePriceProperty; }
	}

	public int Price {
		get { return PriceProperty.GetValue(); }
		set { PriceProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateHasItemProperty = new Property<bool>();
	public Property<bool> HasItemProperty {
		get { return _privateHasItemProperty; }
	}

	public bool HasItem {
		get { return HasItemProperty.GetValue(); }
		set { HasItemProperty.SetValue(value); }
	}
	#endregion

    /// <summary>
    ///  вызов со вьюшки. кнопка "Купить и применить"
    /// </summary>
	public void BuyAndUse() {
		// Ignores clicks while a cancel request is still pending.
		if (_waitingForUse) {
			return;
		}

		var item = DataHelper.GetItemInfo(Constants.MarchReturnItemId);
		// When the user's money is below the item's price, the method records a billing trigger
		// and opens an alert that offers the bank. No request is sent, and the flag stays false.
		if (Core.Game.User.Money < item.RealMoney) {
			BillingStatistics.SetTriggerType(DepositTriggerType.MarchCancel, item.Id.ToString());
			PanelManager.OpenAlertDialog(Language.Message.Attention,
																	 Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
																	 PanelManager.OpenBank, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
			return;
		}

		// The flag is raised before sending, so a second click during the round trip is ignored.
		_waitingForUse = true;
		// The third argument is true on this buy path; Use passes false.
		Core.Server.March.Cancel(Data.CityId, MarchBase.TimerKey, true);
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	public void Use()
	{
		//Если запрос на применения айтема уже отправлен - выход
		if (_waitingForUse)
		{
			return;
		}
		// отправляем запрос на отмену
		Core.Server.March.Cancel(Data.CityId, MarchBase.TimerKey, false);
		//выставляем запрос на отмену айтема
		_waitingForUse = true;
		//если запрос придет в эту панель - хэндлер обработает
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}

	protected override void CreateControls() {
		base.CreateControls();

		var item = DataHelper.GetItemInfo(Constants.MarchReturnItemId);
		SetImage(ImageProperty, item.IconURL);
		ItemDescription = (string)Language.Items.Description_tech[item.Id];

		var i = DataHelper.GetUserItem(Constants.MarchReturnItemId);
		// The user may own none of the item, in which case no record exists and Count becomes 0.
		Count = i != null ? i.Count : 0;

		// HasItem, Count and Price are computed only here. MarchChanged refreshes visibility only.
		HasItem = Count > 0;
		Price = item.RealMoney;

		BuyAndUseButtonText = Language.Common.BuyAndApply;
		UseButtonText = Language.Common.Apply;

		UpdateData();
	}

	protected override void MarchChanged(UpdateTypes type, int cityId, int key) {
		UpdateData();
	}

	private void UpdateData() {
		// Without march data, the block's visibility is left as it was.
		if (Data == null) {
			return;
		}
		Visible = MarchBase.Direction == MarchDirection.Outbound;
	}

	/// <summary>
    /// хэндлер ожидания завершения серверной команды отмены
    /// </summary>
    /// <param name="message">прилетит с сервера</param>
    /// <param name="command">тип команды</param>
	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error) {
		// None commands are ignored and the handler stays subscribed. Any other command clears the
		// flag and unsubscribes, whatever the message or error value.
		if (command == CommandWaitingType.None) {
			return;
		}

		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;
	}
}
