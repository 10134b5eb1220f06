/*
 * Builds the building removal dialog, which places a destroy block and a disassemble block side by
 * side. The destroy block shows the player's torch count and price and binds its texts to the
 * view. It deletes the building at once, either with an owned torch or after buying one. While a
 * server command is pending, _waitingForUse blocks further clicks and item-driven refreshes. The
 * wait handlers clear the flag and unsubscribe themselves once the command completes.
 */
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
using System.Collections.Generic;

public class DeleteBuidingContainer : DynamicControl
{
	public DeleteBuidingContainer() : base("EnemyPlayerPanel/Modal/DialogBack")
	{
		// Horizontal layout puts the two blocks next to each other inside a fixed 566 by 500 area.
		_layoutType = LayoutType.Horizontal;
		AddChild(new DeleteBuildingDestroyBlock());
		AddChild(new DeleteBuildingDisassembleBlock());
	}

	public override Point PreferableSize { get { return new Point(566, 500); } }
}


public class DeleteBuildingDestroyBlock : DynamicControl
{
	/// <summary>
	/// Set when a buy or delete command is sent and cleared by the matching wait handler.
	/// </summary>
	protected bool _waitingForUse = false;

	private readonly EZData.Property<string> _privateDestroyTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<Texture2D> _privateDestroyImageProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateYouHaveTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateDescriptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<Texture2D> _privateTorchIconProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<int> _privateTorchPriceProperty = new EZData.Property<int>();
	private readonly EZData.Property<string> _privateBuyTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateApplyTextProperty = new EZData.Property<string>();
	private readonly EZData.Property<bool> _privateIsTorchesProperty = new EZData.Property<bool>();

	public DeleteBuildingDestroyBlock() : base("BuildingsPanel/DestroyPanel/DeleteBuildingDialogDestroyBlock")
	{ }


	public EZData.Property<string> DestroyTextProperty
	{
		get
		{
			return this._privateDestroyTextProperty;
		}
	}

	public string DestroyText
	{
		get
		{
			return this.DestroyTextProperty.GetValue();
		}
		set
		{
			this.DestroyTextProperty.SetValue(value);
		}
	}



	public EZData.Property<Texture2D> DestroyImageProperty
	{
		get
		{
			return this._privateDestroyImageProperty;
		}
	}

	public Texture2D DestroyImage
	{
		get
		{
			return this.DestroyImageProperty.GetValue();
		}
		set
		{
			this.DestroyImageProperty.SetValue(value);
		}
	}





	public EZData.Property<string> YouHaveTextProperty
	{
		get
		{
			return this._privateYouHaveTextProperty;
		}
	}

	public string YouHaveText
	{
		get
		{
			return this.YouHaveTextProperty.GetValue();
		}
		set
		{
			this.YouHaveTextProperty.SetValue(value);
		}
	}





	public EZData.Property<string> DescriptionProperty
	{
		get
		{
			return this._privateDescriptionProperty;
		}
	}

	public string Description
	{
		get
		{
			return this.DescriptionProperty.GetValue();
		}
		set
		{
			this.DescriptionProperty.SetValue(value);
		}
	}





	public EZData.Property<Texture2D> TorchIconProperty
	{
		get
		{
			return this._privateTorchIconProperty;
		}
	}

	public Texture2D TorchIcon
	{
		get
		{
			return this.TorchIconProperty.GetValue();
		}
		set
		{
			this.TorchIconProperty.SetValue(value);
		}
	}




	public EZData.Property<int> TorchPriceProperty
	{
		get
		{
			return this._privateTorchPriceProperty;
		}
	}

	public int TorchPrice
	{
		get
		{
			return this.TorchPriceProperty.GetValue();
		}
		set
		{
			this.TorchPriceProperty.SetValue(value);
		}
	}




	public EZData.Property<string> BuyTextProperty
	{
		get
		{
			return this._privateBuyTextProperty;
		}
	}

	public string BuyText
	{
		get
		{
			return this.BuyTextProperty.GetValue();
		}
		set
		{
			this.BuyTextProperty.SetValue(value);
		}
	}




	public EZData.Property<string> ApplyTextProperty
	{
		get
		{
			return this._privateApplyTextProperty;
		}
	}

	public string ApplyText
	{
		get
		{
			return this.ApplyTextProperty.GetValue();
		}
		set
		{
			this.ApplyTextProperty.SetValue(value);
		}
	}




	public EZData.Property<bool> IsTorchesProperty
	{
		get
		{
			return this._privateIsTorchesProperty;
		}
	}

	public bool IsTorches
	{
		get
		{
			return this.IsTorchesProperty.GetValue();
		}
		set
		{
			this.IsTorchesProperty.SetValue(value);
		}
	}



	/// <summary>
	/// Checks the torch price against the user's money. If money is short, it records the billing
	/// trigger for building destruction and opens the not-enough-money dialog. Otherwise it buys
	/// the torch and waits for the server before applying it.
	/// </summary>
	public void BuyAndApplyClick()
	{
		if(this._waitingForUse) return;
		DictionaryInfo.Item item = DataHelper.GetItemInfo(ItemType.FireTorch);
		if(Core.Game.User.Money < item.RealMoney) {
			BillingStatistics.SetTriggerType(DepositTriggerType.DestroyBuilding, item.Id.ToString());
			PanelManager.OpenNotEnoughtMoneyDialog();
			return;
		}
		this._waitingForUse = true;

		Core.Server.Item.BuyItem(item.Id, true);
		Server.BasePlugin.Waiting += WaitBuyCommandHandler;
	}

	/// <summary>
	/// Deletes the building stored under "buildingData" in the panel's city. When the server
	/// reports the end, the panel goes back.
	/// </summary>
	public void ApplyClick()
	{
		if(this._waitingForUse) return;

		Data.BuildingData building = Data.Get<Data.BuildingData>("buildingData");
		Core.Server.Building.Delete(Data.CityId, building.Key, true, false);
		SoundManager.Instance.PlaySoundByName("construction_destruction", "\0");

		this._waitingForUse = true;
		Server.BasePlugin.Waiting += WaitUseCommandHandler;
	}


	public override Point PreferableSize { get { return new Point(280, 470); } }

	protected override void CreateControls()
	{
		base.CreateControls();
		FillContainer();

		Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
	}

	/// <summary>
	/// Refreshes from item changes only when no command is pending.
	/// </summary>
	private void ItemsChangedHandler(UpdateTypes type, List<int> list)
	{
		if(this._waitingForUse) {
			return;
		}
		FillContainer();
	}

	protected  void FillContainer()
	{
		DictionaryInfo.Item torchItem = DataHelper.GetItemInfo(ItemType.FireTorch);
		Data.ItemData userTorch = DataHelper.GetUserItem(ItemType.FireTorch);
		int existedTorch = userTorch != null ? userTorch.Count : 0;

		string youHaveText = Language.BuildingInfo.PlayerHas;

		this.DestroyText = Language.BuildingInfo.Destroy;

		// Reports whether the player owns at least one torch.
		this.IsTorches = (existedTorch > 0) ? true : false;

		// Uses NGUI colour markup so the label and the count show in different colours.
		this.YouHaveText = "[DCA563]" + youHaveText + "[-]" + "[FFE49C]" + existedTorch + "[-]";

		this.Description = Language.BuildingInfo.UseTorchToDestroyBuildingImmediately;

		this.TorchPrice = torchItem.RealMoney;

		this.BuyText = Language.Common.Buy;

		this.ApplyText = Language.Common.Apply;

		// The icon comes from the small destroy building item, not from the fire torch item.
		DictionaryInfo.Item destroyItem = Core.Game.Dictionary.Items[(int)ItemType.SmallDestroyBuilding];
		SetImage(this.TorchIconProperty, destroyItem.IconURL);
	}


	private void WaitBuyCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Begin is skipped; any later event ends the wait, and only End applies the torch.
		if(command == CommandWaitingType.Begin) {
			return;
		}
		// The flag is cleared before ApplyClick, which returns at once while the flag is set. Any
		// later event unsubscribes this handler.
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitBuyCommandHandler;

		if(command == CommandWaitingType.End) {
			ApplyClick();
		}
	}

	private void WaitUseCommandHandler(string message, CommandWaitingType command, int error)
	{
		// Begin is ignored. Any later event ends the wait, and only End closes the panel.
		if(command == CommandWaitingType.Begin) {
			return;
		}
		_waitingForUse = false;
		Server.BasePlugin.Waiting -= WaitUseCommandHandler;

		if(command == CommandWaitingType.End) {
			PanelManager.Back();
		}
	}
}
