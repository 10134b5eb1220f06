/*
 * Builds one purchasable offer card for the bank screen from a ProposalData record, exposing its
 * texts, images, flags and positions as Property objects. CreateControls fills these once: simple
 * offers show a single present, while sale, special and trigger offers get a countdown, an
 * optional downloaded banner and clickable present items laid out six per row. Prices come from
 * the user's bank product list, matched by product id. A buy click records statistics, stores the
 * offer in the static Last* fields and passes the purchase to InAppBilling, while a present click
 * toggles the shared hint. Clean detaches the handlers that CreateControls and InitOfferPresents
 * attach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using EZData;
using SimpleJson;
using Braredex.Vikings.Server.API.Dictionary;

public class BankOffer : DynamicControl {
	
	/// <summary>
	/// Pixel gap between present items in a row and the height of the spacer between rows;
	/// PreferableSize uses it for the same layout.
	/// </summary>
	private const Int32 DISTANCE_BETWEEN_BONUSES = 8;
	
	/// <summary>
	/// Protected so that subclasses can build their own present layout from the same proposal.
	/// </summary>
	protected readonly ProposalData _proposalData;
	/// <summary>
	/// Slot number sent with statistics: indexes below 10 map to 10 + index and the rest to 100 +
	/// index, so index 3 gives 13 and index 12 gives 112.
	/// </summary>
	private readonly Int32 _position;
	/// <summary>
	/// Stopped and cleared in Clean when it is set.
	/// </summary>
	private Coroutine _coroutine;
	/// <summary>
	/// May be null, and every hint-related step checks for that and skips.
	/// </summary>
	private HintControl _hint;
	private List<BankBonusItem> _items;
	/// <summary>
	/// Item whose description the hint is showing, so a second click on it hides the hint instead
	/// of showing it again; HintHideHandler clears it.
	/// </summary>
	private BankBonusItem _currentHintTarget;

	/// <summary>
	/// Static, so the values outlive the card; each buy click overwrites them with the offer id,
	/// currency and digits-only price.
	/// </summary>
	public static string LastOfferID;
	public static string LastOfferCurrency;
	public static string LastOfferPrice;

	/// <summary>
	/// The index only sets _position; the prefab name goes to the base control.
	/// </summary>
	public BankOffer(ProposalData proposalData, Int32 index, String prefabName, HintControl hint) : base(prefabName) {
		_hint = hint;
		_proposalData = proposalData;
		_position = index < 10 ? 10 + index : 100 + index;
	}
	/// <summary>
	/// The string passed to base fills the same base constructor argument that the public
	/// constructor fills with prefabName; the slot number is always 10 here.
	/// </summary>
	protected BankOffer(ProposalData proposalData,String index, HintControl hint) : base(index) {
		_hint = hint;
		_proposalData = proposalData;
		_position = 10;
	}

	#region Properties
	
	#region Title
	
	/// <summary>
	/// Each bindable value below uses the same pattern: a readonly Property&lt;T&gt; holding the
	/// value, a ...Property getter returning that object, and a plain property that calls GetValue
	/// and SetValue on it.
	/// </summary>
	private readonly Property<String> _privateTitleProperty = new Property<String>();
	public Property<String> TitleProperty {
		get {
			return _privateTitleProperty;
		}
	}
	
	public String Title {
		get {
			return TitleProperty.GetValue();
		}
		set {
			TitleProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region MoneyValue
	
	private readonly Property<String> _privateMoneyValueProperty = new Property<String>();
	public Property<String> MoneyValueProperty {
		get {
			return _privateMoneyValueProperty;
		}
	}
	
	public String MoneyValue {
		get {
			return MoneyValueProperty.GetValue();
		}
		set {
			MoneyValueProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region AdditionalMoney
	
	private readonly Property<String> _privateAdditionalMoneyProperty = new Property<String>();
	public Property<String> AdditionalMoneyProperty {
		get {
			return _privateAdditionalMoneyProperty;
		}
	}
	
	public String AdditionalMoney {
		get {
			return AdditionalMoneyProperty.GetValue();
		}
		set {
			AdditionalMoneyProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region AdditionalPercentage

	private readonly Property<String> _privateAdditionalPercentageProperty = new Property<String>();
	public Property<String> AdditionalPercentageProperty {
		get {
			return _privateAdditionalPercentageProperty;
		}
	}

	public String AdditionalPercentage {
		get {
			return AdditionalPercentageProperty.GetValue();
		}
		set {
			AdditionalPercentageProperty.SetValue(value);
		}
	}
	#endregion

	#region AdditionalPercentageText

	private readonly Property<String> _privateAdditionalPercentageTextProperty = new Property<String>();
	public Property<String> AdditionalPercentageTextProperty {
		get {
			return _privateAdditionalPercentageTextProperty;
		}
	}

	public String AdditionalPercentageText {
		get {
			return AdditionalPercentageTextProperty.GetValue();
		}
		set {
			AdditionalPercentageTextProperty.SetValue(value);
		}
	}


	#endregion
	
	#region PriceText
	
	private readonly Property<String> _privatePriceTextProperty = new Property<String>();
	public Property<String> PriceTextProperty {
		get {
			return _privatePriceTextProperty;
		}
	}
	
	public String PriceText {
		get {
			return PriceTextProperty.GetValue();
		}
		set {
			PriceTextProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region BuyBtnText
	
	private readonly Property<String> _privateBuyBtnTextProperty = new Property<String>();
	public Property<String> BuyBtnTextProperty {
		get {
			return _privateBuyBtnTextProperty;
		}
	}
	
	public String BuyBtnText {
		get {
			return BuyBtnTextProperty.GetValue();
		}
		set {
			BuyBtnTextProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region FreeLabel
	
	private readonly Property<String> _privateFreeLabelProperty = new Property<String>();
	public Property<String> FreeLabelProperty {
		get {
			return _privateFreeLabelProperty;
		}
	}
	
	public String FreeLabel {
		get {
			return FreeLabelProperty.GetValue();
		}
		set {
			FreeLabelProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region OldPriceText
	
	private readonly Property<String> _privateOldPriceTextProperty = new Property<String>();
	public Property<String> OldPriceTextProperty {
		get {
			return _privateOldPriceTextProperty;
		}
	}
	
	public String OldPriceText {
		get {
			return OldPriceTextProperty.GetValue();
		}
		set {
			OldPriceTextProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region OldPriceTitle
	
	private readonly Property<String> _privateOldPriceTitleProperty = new Property<String>();
	public Property<String> OldPriceTitleProperty {
		get {
			return _privateOldPriceTitleProperty;
		}
	}
	
	public String OldPriceTitle {
		get {
			return OldPriceTitleProperty.GetValue();
		}
		set {
			OldPriceTitleProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region FullListBtnText
	
	private readonly Property<String> _privateFullListBtnTextProperty = new Property<String>();
	public Property<String> FullListBtnTextProperty {
		get {
			return _privateFullListBtnTextProperty;
		}
	}
	
	public String FullListBtnText {
		get {
			return FullListBtnTextProperty.GetValue();
		}
		set {
			FullListBtnTextProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region IsVisibleOldPrice
	
	private readonly Property<Boolean> _privateOldPriceIsVisibleProperty = new Property<Boolean>();
	public Property<Boolean> OldPriceIsVisibleProperty {
		get {
			return _privateOldPriceIsVisibleProperty;
		}
	}
	
	public Boolean OldPriceIsVisible {
		get {
			return OldPriceIsVisibleProperty.GetValue();
		}
		set {
			OldPriceIsVisibleProperty.SetValue(value);
		}
	}
	
	#endregion

	#region SaleOut

	private readonly Property<String> _privateSaleOutProperty = new Property<String>();
	public Property<String> SaleOutProperty {
		get {
			return _privateSaleOutProperty;
		}
	}
	
	public String SaleOut {
		get {
			return SaleOutProperty.GetValue();
		}
		set {
			SaleOutProperty.SetValue(value);
		}
	}
	
	#endregion

	#region RemainingTime
	
	private readonly Property<String> _privateRemainingTimeProperty = new Property<String>();
	public Property<String> RemainingTimeProperty {
		get {
			return _privateRemainingTimeProperty;
		}
	}
	
	public String RemainingTime {
		get {
			return RemainingTimeProperty.GetValue();
		}
		set {
			RemainingTimeProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region RemainingTimeText
	
	private readonly Property<String> _privateRemainingTimeTextProperty = new Property<String>();
	public Property<String> RemainingTimeTextProperty {
		get {
			return _privateRemainingTimeTextProperty;
		}
	}
	
	public String RemainingTimeText {
		get {
			return RemainingTimeTextProperty.GetValue();
		}
		set {
			RemainingTimeTextProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region PresentExists
	
	private readonly Property<Boolean> _privatePresentExistsProperty = new Property<Boolean>();
	public Property<Boolean> PresentExistsProperty {
		get {
			return _privatePresentExistsProperty;
		}
	}
	
	public Boolean PresentExists {
		get {
			return PresentExistsProperty.GetValue();
		}
		set {
			PresentExistsProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region AdditionalMoneyExist
	
	private readonly Property<Boolean> _privateAdditionalMoneyExistProperty = new Property<Boolean>();
	public Property<Boolean> AdditionalMoneyExistProperty {
		get {
			return _privateAdditionalMoneyExistProperty;
		}
	}
	
	public Boolean AdditionalMoneyExist {
		get {
			return AdditionalMoneyExistProperty.GetValue();
		}
		set {
			AdditionalMoneyExistProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region PresentDescription
	
	private readonly Property<String> _privatePresentDescriptionProperty = new Property<String>();
	public Property<String> PresentDescriptionProperty {
		get {
			return _privatePresentDescriptionProperty;
		}
	}
	
	public String PresentDescription {
		get {
			return PresentDescriptionProperty.GetValue();
		}
		set {
			PresentDescriptionProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region PresentIcon
	
	private readonly Property<Texture2D> _privatePresentIconProperty = new Property<Texture2D>();
	public Property<Texture2D> PresentIconProperty {
		get {
			return _privatePresentIconProperty;
		}
	}
	
	public Texture2D PresentIcon {
		get {
			return PresentIconProperty.GetValue();
		}
		set {
			PresentIconProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region CoinsQuantityIcon
	
	/// <summary>
	/// Sprite name built in CreateControls as "icon_" plus the proposal icon id, or 1 when the id
	/// is None.
	/// </summary>
	private readonly Property<String> _privateCoinsQuantityIconProperty = new Property<String>();
	public Property<String> CoinsQuantityIconProperty {
		get {
			return _privateCoinsQuantityIconProperty;
		}
	}
	
	public String CoinsQuantityIcon {
		get {
			return CoinsQuantityIconProperty.GetValue();
		}
		set {
			CoinsQuantityIconProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region NotURLImage
	
	/// <summary>
	/// True when the present picture is a local sprite named by NotURLImagePath rather than a
	/// downloaded texture in PresentIcon.
	/// </summary>
	private readonly Property<Boolean> _privateNotURLImageProperty = new Property<Boolean>();
	public Property<Boolean> NotURLImageProperty {
		get {
			return _privateNotURLImageProperty;
		}
	}
	
	public Boolean NotURLImage {
		get {
			return NotURLImageProperty.GetValue();
		}
		set {
			NotURLImageProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region NotURLImagePath
	
	private readonly Property<String> _privateNotURLImagePathProperty = new Property<String>();
	public Property<String> NotURLImagePathProperty {
		get {
			return _privateNotURLImagePathProperty;
		}
	}
	
	public String NotURLImagePath {
		get {
			return NotURLImagePathProperty.GetValue();
		}
		set {
			NotURLImagePathProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region TimeEnable
	
	/// <summary>
	/// True only for non-simple offers whose FinishTime is positive.
	/// </summary>
	private readonly Property<Boolean> _privateTimeEnableProperty = new Property<Boolean>();
	public Property<Boolean> TimeEnableProperty {
		get {
			return _privateTimeEnableProperty;
		}
	}
	
	public Boolean TimeEnable {
		get {
			return TimeEnableProperty.GetValue();
		}
		set {
			TimeEnableProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region BannerImage
	
	private readonly Property<Texture2D> _privateBannerImageProperty = new Property<Texture2D>();
	public Property<Texture2D> BannerImageProperty {
		get {
			return _privateBannerImageProperty;
		}
	}
	
	public Texture2D BannerImage {
		get {
			return BannerImageProperty.GetValue();
		}
		set {
			BannerImageProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region MoneyValuePosition
	
	/// <summary>
	/// Set by InitUsualOffer, which places the amount lower when there is no additional money line.
	/// </summary>
	private readonly Property<Vector2> _privateMoneyValuePositionProperty = new Property<Vector2>();
	public Property<Vector2> MoneyValuePositionProperty {
		get {
			return _privateMoneyValuePositionProperty;
		}
	}
	
	public Vector2 MoneyValuePosition {
		get {
			return MoneyValuePositionProperty.GetValue();
		}
		set {
			MoneyValuePositionProperty.SetValue(value);
		}
	}
	
	#endregion
	
	#region IconGoldPosition
	
	private readonly Property<Vector2> _privateIconGoldPositionProperty = new Property<Vector2>();
	public Property<Vector2> IconGoldPositionProperty {
		get {
			return _privateIconGoldPositionProperty;
		}
	}
	
	public Vector2 IconGoldPosition {
		get {
			return IconGoldPositionProperty.GetValue();
		}
		set {
			IconGoldPositionProperty.SetValue(value);
		}
	}
	
	#endregion
	#endregion

	/// <summary>
	/// Does nothing when there is no billing instance or a purchase is already processing; setting
	/// IsProcessing here makes further clicks return early until it is cleared.
	/// </summary>
	public void BuyBtnClick() {
		Core.LogWarning ("BuyBtnClick");

		if (InAppBilling.instance != null) {
			if (InAppBilling.instance.IsProcessing)
				return;
			else
				InAppBilling.instance.IsProcessing = true;

			BankPanelContent.IsAnyOfferSelected = true;
			BillingStatistics.BankWindowSelectEvent(_proposalData.ProposalId.ToString(), _position);
            string price = String.Empty;
            string pricecurrency = String.Empty;
            string priceold ="0";
			// Scans the whole list without breaking, so a later product with the same id
			// overwrites an earlier match. The price is the user-local price when present, else
			// the USD price, and the currency falls back to "USD"; the old price stays "0" unless
			// OldProductId is positive and found.
			foreach (Data.ProductData data in Core.Game.User.BankProduct) {
				if (data.ProductId == _proposalData.ProductId) {
					price = data.ProductUserPrice != null ? data.ProductUserPrice : data.ProductPriceUsd;
					pricecurrency = data.ProductUserCurrency != null ? data.ProductUserCurrency : "USD";
				}
                if (_proposalData.OldProductId > 0) {
                    if (data.ProductId == _proposalData.OldProductId.ToString())
                    {
                        priceold = data.ProductUserPrice != null ? data.ProductUserPrice : data.ProductPriceUsd;
                    }
                }
			}
		    
            Core.Log("before changes:" + price + " " + priceold);
            // Drops every character except digits, dots and commas, then turns commas into dots,
            // so "4,99 €" becomes "4.99". An unmatched product leaves both price and currency
            // empty.
            string p = Regex.Replace(price, @"[^0-9.,]+", string.Empty, RegexOptions.Multiline);
            p = p.Replace(',', '.');
            string po = Regex.Replace(priceold, @"[^0-9.,]+", string.Empty, RegexOptions.Multiline);
            po = po.Replace(',', '.');
            Core.Log("after changes:" + p + " " + po);

            // Set before Buy so the static fields already describe this offer while the purchase
            // runs.
            LastOfferPrice = p;
            LastOfferCurrency = pricecurrency;
            LastOfferID = _proposalData.ProposalId.ToString();

            // Statistics receive the same cleaned price and currency that Buy receives.
            BillingStatistics.SendTransactionEvent_v2(_proposalData.ProposalId.ToString(), _position, p, pricecurrency, po);
            InAppBilling.instance.Buy(_proposalData.ProductId, _proposalData.ProposalId, p, pricecurrency);

		}
	}
	
	/// <summary>
	/// Opens the full present list dialog, passing the caption and this proposal through PanelData
	/// keys.
	/// </summary>
	public void FullListBtnClick() {
		PanelData panelData = new PanelData();
		panelData.Set("caption", Language.Bank_Dialog.Connected_Win_Name_Items);
		panelData.Set("proposal", _proposalData);
		PanelManager.Instance.OpenPanel(typeof(BankFullPresentsListDialog), panelData);
		SoundManager.Instance.PlaySoundByName("share");

	}
	
	/// <summary>
	/// Simple offers place children in the base content transform; other types add their present
	/// rows under the "childs" child of the instance.
	/// </summary>
	protected override Transform ContentTransform {
		get {
			return _proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Simple ? base.ContentTransform : Instance.transform.Find("childs");
		}
	}

	/// <summary>
	/// Width is fixed at 768. Heights are 229, 777 or 825 by type, and 0 for any other type.
	/// Non-simple types add 142 per row of six presents plus the row spacing, with integer
	/// division: 7 presents give 142 * (1 + 6 / 6) + 6 * 8 / 6 = 284 + 8 = 292, so a special offer
	/// is 1117 high.
	/// </summary>
	public override Point PreferableSize {
		get {
			Int32 height = 0;
			if (_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Simple) {
				height = 229;
			}
			else if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Sale) {
				height = 777;
			}
			else if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Special) {
				height = 825;
			}
			else if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Trigger) {
				height = 825;
			}
			if (_proposalData.Type != Braredex.Vikings.Server.API.Dictionary.ProposalType.Simple) {
				height += 142 * (1 + (_proposalData.Presents.Count - 1) / 6) + (_proposalData.Presents.Count - 1) * DISTANCE_BETWEEN_BONUSES / 6;
			}
			return new Point(768, height);
		}
	}

	/// <summary>
	/// Expects CreateControls to have run, since _items is created there.
	/// </summary>
	public override void Clean() {
		base.Clean();
		foreach (BankBonusItem item in _items) {
			item.ItemClickEvent -= ItemClickHandler;
		}
		if (_hint != null) {
			_hint.HideEvent -= HintHideHandler;
		}
		if(_coroutine != null){
			Core.Instance.StopCoroutine(_coroutine);
		}
		_coroutine = null;
	}

	/// <summary>
	/// Subscribes to the hint, creates _items before any Init method fills it, sets the values
	/// every type shares, then hands off to the type-specific setup.
	/// </summary>
	protected override void CreateControls(){
		base.CreateControls();
		if (_hint != null) {
			_hint.HideEvent += HintHideHandler;
		}
		_items = new List<BankBonusItem>();
		MoneyValue = Helper.FormatNumberWithSeparator(_proposalData.Money);
		// Shows "0" when the product id is not in the bank product list.
		PriceText = GetProposalPriceById(_proposalData.ProductId);
		BuyBtnText = Language.Common.Buy;
		AdditionalPercentageText = Language.Bank_Dialog.SpecialBonus;
		// Yields "[FFBD30]A[-] (P%)", with A the formatted additional amount and P the formatted
		// percentage.
		AdditionalPercentage = String.Format("[FFBD30]{0}[-] ({1}%)", Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentageMoney), Helper.FormatNumberWithSeparator(_proposalData.AdditionalPercentage));

		// Falls back to icon 1 when the proposal has no icon id.
		Int32 iconId = _proposalData.IconId != Braredex.Vikings.Server.API.Dictionary.ProposalIconId.None ? (Int32)_proposalData.IconId : 1;
		CoinsQuantityIcon = "icon_" + iconId;
		// Uses the display ProductPrice of the first matching product, not the user-local price
		// used on purchase.
		OldPriceIsVisible = _proposalData.OldProductId > 0;
		if (_proposalData.OldProductId > 0) {
			foreach (Data.ProductData data in Core.Game.User.BankProduct) {
				if (data.ProductId == _proposalData.OldProductId.ToString()) {
					OldPriceText = data.ProductPrice;
					break;
				}
			}
		}

		if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Simple){
			InitUsualOffer();
		} else {
			FullListBtnText = Language.Bank_Dialog.ShowAllItems;

			RemainingTimeText = Language.Bank_Dialog.Remained;

			// Non-simple offers show the extra money with a leading "+" and leave it empty when it
			// is zero or less; simple offers set it without the sign in InitUsualOffer.
			AdditionalMoney = _proposalData.AdditionalMoney > 0 ? "+" + Helper.FormatNumberWithSeparator(_proposalData.AdditionalMoney) : String.Empty;
			TimeEnable = _proposalData.FinishTime > 0;

			if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Sale){
				InitSaleOffer();
			} else if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Special){
				InitSpecialOffer();
			} else if(_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Trigger){
				InitTriggerOffer();
			}
		}
		// Runs once after every property has its initial value.
		Update();
	}

	/// <summary>
	/// Adds presents in horizontal rows. Each item is followed by a spacer DISTANCE_BETWEEN_BONUSES
	/// wide, except the sixth in a row, after which a row holding a vertical spacer and a fresh row
	/// are added. With 7 presents, items 1-6 form row one, then comes the spacer row, then item 7
	/// with its spacer. Each item's click event is wired to the hint and the item is kept for
	/// Clean.
	/// </summary>
	protected virtual void InitOfferPresents()
	{
		if (_proposalData.Presents.Count <= 0) {
			return;
		}
		Int32 number = 0;
		HorizontalLayout line = new HorizontalLayout(HorizontalAnchor.Center);
		AddChild(line);
		for (Int32 i = 0; i < _proposalData.Presents.List.Count; ++i) {
			Data.PresentData present = _proposalData.Presents.List[i];
			DynamicControl spacing = new DynamicControl();
			BankBonusItem item = new BankBonusItem(present);
			item.ItemClickEvent += ItemClickHandler;
			_items.Add(item);
			line.AddChild(item);
			++number;
			// When the count is a multiple of six, this leaves an empty row layout at the end.
			if ((number % 6) == 0) {
				line = new HorizontalLayout(HorizontalAnchor.Center);
				AddChild(line);
				line.AddChild(new VBorderSpacingControl(DISTANCE_BETWEEN_BONUSES));
				line = new HorizontalLayout(HorizontalAnchor.Center);
				AddChild(line);
			}
			else {
				line.AddChild(spacing);
				spacing.UIWidget.width = DISTANCE_BETWEEN_BONUSES;
			}
		}
	}

	/// <summary>
	/// Refreshes the countdown text every frame for non-simple offers from the proposal's remaining
	/// seconds.
	/// </summary>
	protected override void FrameUpdate() {
		base.FrameUpdate();
		if (_proposalData.Type == Braredex.Vikings.Server.API.Dictionary.ProposalType.Simple) {
			return;
		}
		RemainingTime = Helper.SecondsToString(_proposalData.RemainingTime);
	}

	/// <summary>
	/// Maps a present to its localized name for the hint. An unmatched resource or material class
	/// breaks out to the empty string at the end, and an unknown present type returns the enum
	/// name.
	/// </summary>
	private String GetPresentDescription(Data.PresentData present)
	{
		switch (present.Type)
		{
		case Braredex.Vikings.Server.API.Dictionary.PresentType.Experience:
			return Language.Common.Experience;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
			return Language.Common.Gold;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
			return (String)Language.Items.Name[present.ItemId];
		case Braredex.Vikings.Server.API.Dictionary.PresentType.Material:
			switch (present.Resource)
			{
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
				return Language.Common.Wood;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
				return Language.Common.Stone;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
				return Language.Common.Metal;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
				return Language.Common.Food;
			case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
				return Language.Common.Silver;
			}
			break;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.Unit:
			// Uses the localized unit name when the language table has the unit id as a key, else
			// the name from the game dictionary.
			return ((JSONNode)Language.Units.Name).ContainsKey(((Int32)present.UnitId).ToString()) ? Language.Units.Name[(Int32)present.UnitId].ToString() : Core.Game.Dictionary.Units[present.UnitId].Name.ToString();
		case Braredex.Vikings.Server.API.Dictionary.PresentType.ForgeMaterial:
			switch (present.MaterialClassType)
			{
			// "[-]" closes the colour that ItemClickHandler opens before the name; the class label
			// opens its own colour, which the "[-]" that caller adds after the description closes.
			case MaterialClassType.Legendary:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [efba00](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			case MaterialClassType.Epic:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [84268f](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			case MaterialClassType.Magic:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [1860aa](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			case MaterialClassType.Unusual:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [46870d](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			case MaterialClassType.Usual:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [ffffff](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			case MaterialClassType.Simple:
				return (String)Language.Materials.Name[(Int32)present.MaterialType] + "[-] [7d7d7d](" + (String)Language.Forge_Dialog.Material_Types[(Int32)present.MaterialClassType] + ")";
			}
			break;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.VipPoints:
			return Language.Bank_Dialog.VipPoints;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.LoyaltyPoints:
			return Language.Common.PointsOfLoyalty;
		case Braredex.Vikings.Server.API.Dictionary.PresentType.ValourPoints:
			return Language.Common.PointsOfValour;
		default:
			return present.Type.ToString();
		}
		return String.Empty;
	}

	/// <summary>
	/// Toggles the hint. A second click on the same item while the hint is shown hides it;
	/// otherwise the hint is shown at the item's horizontal centre (x truncated to an integer plus
	/// half the widget width), relative to the item's parent, with the description and " x" plus
	/// the present value as text.
	/// </summary>
	private void ItemClickHandler(BankBonusItem item, Data.PresentData present)
	{
		if (_hint == null) {
			return;
		}
		if (_currentHintTarget == item && _hint.Showed){
			_hint.Hide();
			return;
		}
		Vector3 point = item.Instance.transform.localPosition;
		Vector3 globalPoint = new Vector3((Int32)point.x + item.UIWidget.width / 2, point.y);
		if (_hint == null)
			return;
		_hint.Show(globalPoint, item.Parent, 717);
		_hint.SetText("[929284]" + GetPresentDescription(present) + "[-][d6d6c3] x" + present.Value + "[-]");
		_currentHintTarget = item;
	}

	/// <summary>
	/// Runs on any hide of the hint, so the next click on the previous target shows it again
	/// instead of hiding it.
	/// </summary>
	private void HintHideHandler() {
		_currentHintTarget = null;
	}
	
	/// <summary>
	/// Simple offers show only the first present, with either a local sprite or an image set
	/// through SetImage. The unit name here has no dictionary fallback. Loyalty and valour points
	/// take the default branch and show the enum name with no icon.
	/// </summary>
	private void InitUsualOffer()
	{
		AdditionalMoney = Helper.FormatNumberWithSeparator(_proposalData.AdditionalMoney);
		FreeLabel = Language.Common.FreeOfCharge;

		PresentExists = _proposalData.Presents != null && _proposalData.Presents.Count > 0;

		AdditionalMoneyExist = _proposalData.AdditionalMoney > 0;

		Title = Language.Bank_Dialog.BestOfferForWiseJarl;
		MoneyValuePosition = _proposalData.AdditionalMoney > 0 ? new Vector2(30, -42) : new Vector2(30, -54);
		if (PresentExists) {
			if (_proposalData.Presents != null) {
				Data.PresentData present = _proposalData.Presents[0];
				switch (present.Type)
				{
				case Braredex.Vikings.Server.API.Dictionary.PresentType.Experience:
					PresentDescription = Language.Common.Experience;
					NotURLImage = true;
					NotURLImagePath = "icon_01_xp";
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.Gold:
					PresentDescription = Language.Common.Gold;
					NotURLImage = true;
					NotURLImagePath = "resource_gold";
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.Item:
					PresentDescription = (String)Language.Items.Name[present.ItemId];
					SetImage(PresentIconProperty, Core.Game.Dictionary.Items[present.ItemId].IconURL);
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.Material:
					// Set before the resource switch, so an unlisted resource keeps the flag with
					// no sprite path.
					NotURLImage = true;
					switch (present.Resource) 
					{
					case Braredex.Vikings.Server.API.Dictionary.ResourceType.Wood:
						PresentDescription = Language.Common.Wood;
						NotURLImagePath = "icon_18_wood_production";
						break;
					case Braredex.Vikings.Server.API.Dictionary.ResourceType.Stone:
						PresentDescription = Language.Common.Stone;
						NotURLImagePath = "icon_19_stone_production";
						break;
					case Braredex.Vikings.Server.API.Dictionary.ResourceType.Metal:
						PresentDescription = Language.Common.Metal;
						NotURLImagePath = "icon_20_metal_production";
						break;
					case Braredex.Vikings.Server.API.Dictionary.ResourceType.Food:
						PresentDescription = Language.Common.Food;
						NotURLImagePath = "icon_17_food_production";
						break;
					case Braredex.Vikings.Server.API.Dictionary.ResourceType.Silver:
						PresentDescription = Language.Common.Silver;
						NotURLImagePath = "icon_21_silver_production";
						break;
					}
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.Unit:
					PresentDescription = Language.Units.Name[(Int32)present.UnitId].ToString();
					SetImage(PresentIconProperty, Core.Game.Dictionary.Units[present.UnitId].Icon);
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.ForgeMaterial:
					PresentDescription = Language.Materials.Name[(Int32)present.MaterialType].ToString();
					SetImage(PresentIconProperty, Core.Game.Dictionary.Materials[present.MaterialType].Icon);
					break;
				case Braredex.Vikings.Server.API.Dictionary.PresentType.VipPoints:
					PresentDescription = Language.Bank_Dialog.VipPoints;
					NotURLImage = true;
					NotURLImagePath = "icon_75_vip_points";
					break;
				default:
					PresentDescription = present.Type.ToString();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sale offers show the old price with its title. When the proposal has an image URL they also
	/// start a banner download that fills BannerImage on success.
	/// </summary>
	private void InitSaleOffer()
	{
		SaleOut = Language.Bank_Dialog.SpecialOffer;
		OldPriceIsVisible = _proposalData.OldProductId > 0;
		OldPriceTitle = Language.Bank_Dialog.OldPrice;
		if (_proposalData.OldProductId > 0) {
			foreach (Data.ProductData data in Core.Game.User.BankProduct) {
				if (data.ProductId == _proposalData.OldProductId.ToString()) {
					OldPriceText = data.ProductPrice;
					break;
				}
			}
		}
		if (_proposalData.ImgUrl.Length > 0) {
			Core.Instance.StartCoroutine(GetCoroutine(_proposalData.ImgUrl, BannerImageProperty));
		}
		InitOfferPresents();
	}

	/// <summary>
	/// Title comes from the proposal's titles keyed by the lower-cased current language, so "EN"
	/// looks up "en", falling back to the product id text.
	/// </summary>
	private void InitSpecialOffer()
	{
		Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId.ToString();
		if (_proposalData.ImgUrl.Length > 0) {
			Core.Instance.StartCoroutine(GetCoroutine(_proposalData.ImgUrl, BannerImageProperty));
		}
		InitOfferPresents();
	}

	/// <summary>
	/// Same setup as InitSpecialOffer.
	/// </summary>
	private void InitTriggerOffer(){
		Title = _proposalData.Titles.ContainsKey(LanguageInitializer.currentLang.ToLower()) ? _proposalData.Titles[LanguageInitializer.currentLang.ToLower()] : _proposalData.ProductId.ToString();
		if (_proposalData.ImgUrl.Length > 0) {
			Core.Instance.StartCoroutine(GetCoroutine(_proposalData.ImgUrl, BannerImageProperty));
		}
		InitOfferPresents();
	}

	/// <summary>
	/// Returns the display price of the first product with this id, or "0" when none matches.
	/// </summary>
	private String GetProposalPriceById(String id) {
		for (Int32 i = 0; i < Core.Game.User.BankProduct.Count; i++) {
			Data.ProductData data = Core.Game.User.BankProduct[i];
			if (data.ProductId == id) {
				return data.ProductPrice;
			}
		}
		return "0";
	}
	
	private IEnumerator GetCoroutine(String url, Property<Texture2D> property = null, ParameterHandler<Texture2D> doneCallback = null)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			if (property != null) {
				property.SetValue(www.texture);
			}
			if (doneCallback != null) {
				doneCallback(www.texture);
			} 
		}
	}
}
