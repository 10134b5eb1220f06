/*
 * Screen content that lets the player pick a hero skin and apply it, either by using a stocked
 * change item or by paying for one. Refresh reads the change item's price and icon from the game
 * dictionary, the player's stock of that item and the city's current skin. It then rebuilds Skins
 * with one SkinItem per dictionary skin and marks the current one selected. Clicks on list items
 * go through ItemClickedHandler, which keeps a single selection in _currentItem. Both buttons call
 * UpdateSkin, which validates the choice and sends the request to the server, and then leave the
 * panel.
 */
using System;
using EZData;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class ChangeSkinContent : DynamicControl
{
  #region --- props ---
  #region DescriptionProperty -------------------------

  /// <summary>
  /// Each bindable value is a pair: a readonly Property&lt;T&gt; exposed for data binding, and a
  /// plain accessor that reads and writes through GetValue and SetValue.
  /// </summary>
  private readonly Property<string> _privateDescriptionProperty = new Property<string>();

  public Property<string> DescriptionProperty
  {
    get { return _privateDescriptionProperty; }
  }

  public string Description
  {
    get { return DescriptionProperty.GetValue(); }
    set { DescriptionProperty.SetValue(value); }
  }
  #endregion

  #region ItemsCountTextProperty -------------------------

  private readonly Property<string> _privateItemsCountTextProperty = new Property<string>();

  public Property<string> ItemsCountTextProperty
  {
    get { return _privateItemsCountTextProperty; }
  }

  public string ItemsCountText
  {
    get { return ItemsCountTextProperty.GetValue(); }
    set { ItemsCountTextProperty.SetValue(value); }
  }
  #endregion

  #region ItemsCountProperty -------------------------

  private readonly Property<int> _privateItemsCountProperty = new Property<int>();

  public Property<int> ItemsCountProperty
  {
    get { return _privateItemsCountProperty; }
  }

  public int ItemsCount
  {
    get { return ItemsCountProperty.GetValue(); }
    set { ItemsCountProperty.SetValue(value); }
  }
  #endregion

  #region BuyAndUseButtonTextProperty -------------------------

  private readonly Property<string> _privateBuyAndUseButtonTextProperty = new Property<string>();

  public Property<string> BuyAndUseButtonTextProperty
  {
    get { return _privateBuyAndUseButtonTextProperty; }
  }

  public string BuyAndUseButtonText
  {
    get { return BuyAndUseButtonTextProperty.GetValue(); }
    set { BuyAndUseButtonTextProperty.SetValue(value); }
  }

  #endregion

  #region UseButtonTextProperty -------------------------

  private readonly Property<string> _privateUseButtonTextProperty = new Property<string>();

  public Property<string> UseButtonTextProperty
  {
    get { return _privateUseButtonTextProperty; }
  }

  public string UseButtonText
  {
    get { return UseButtonTextProperty.GetValue(); }
    set { UseButtonTextProperty.SetValue(value); }
  }

  #endregion

  #region PriceProperty -------------------------

  private readonly Property<int> _privatePriceProperty = new Property<int>();

  public Property<int> PriceProperty
  {
    get { return _privatePriceProperty; }
  }

  public int Price
  {
    get { return PriceProperty.GetValue(); }
    set { PriceProperty.SetValue(value); }
  }

  #endregion

  #region ItemIconProperty -------------------------

  private readonly Property<Texture2D> _privateItemIconProperty = new Property<Texture2D>();

  public Property<Texture2D> ItemIconProperty
  {
    get { return _privateItemIconProperty; }
  }

  public Texture2D ItemIcon
  {
    get { return ItemIconProperty.GetValue(); }
    set { ItemIconProperty.SetValue(value); }
  }

  #endregion

  #region HeroModelProperty -------------------------

  private readonly Property<Sprite> _privateHeroModelProperty = new Property<Sprite>();

  public Property<Sprite> HeroModelProperty
  {
    get { return _privateHeroModelProperty; }
  }

  public Sprite HeroModel
  {
    get { return HeroModelProperty.GetValue(); }
    set { HeroModelProperty.SetValue(value); }
  }

  #endregion

  #region Skins-------------------------

  /// <summary>
  /// Rebuilt from scratch on every Refresh; each SkinItem in it reports clicks to
  /// ItemClickedHandler.
  /// </summary>
  private readonly Collection<SkinItem> _privateSkins = new Collection<SkinItem>();

  public Collection<SkinItem> Skins
  {
    get { return _privateSkins; }
  }

  #endregion
  #endregion // props

  #region event

  /// <summary>
  /// Plays the apply sound, requests the paid change, then goes back; Back runs even when
  /// UpdateSkin stops early and opens an alert instead.
  /// </summary>
  public void BuyAndUseClick()
  {
    SoundManager.Instance.PlaySoundByName("apply_subject", "");
    UpdateSkin(true);
    PanelManager.Back();
  }

  /// <summary>
  /// Same as BuyAndUseClick, but tells UpdateSkin to use a stocked item, so the gold check there is
  /// skipped.
  /// </summary>
  public void UseClick()
  {
    SoundManager.Instance.PlaySoundByName("apply_subject", "");
    UpdateSkin(false);
    PanelManager.Back();
  }

  #endregion

  #region Methods

  public ChangeSkinContent() // constructor
    : base("Hero/SkinContentBlock")
  { }

  protected override void CreateControls()
  {
    IsFlexibleWidth = IsFlexibleHeight = true;

    base.CreateControls();

    // Fills every property and the skin list for the city in Data.CityId.
    Refresh(Data.CityId);

    // The handler is added here and removed in Clean.
    Core.Game.HeroManager.HeroChanged += HeroManagerOnHeroChanged;
  }

  public override void Clean()
  {
    base.Clean();
    Core.Game.HeroManager.HeroChanged -= HeroManagerOnHeroChanged;
  }

  /// <summary>
  /// Rebuilds the whole screen for the city the event names, which drops the current selection and
  /// reselects the hero's stored skin.
  /// </summary>
  private void HeroManagerOnHeroChanged(int cityId)
  {
    Refresh(cityId);
  }

  private void Refresh(int cityId)
  {
    // If the dictionary lookup or the icon load throws, the error is logged and Refresh returns,
    // leaving the count, texts and skin list as they were.
    try
    {
      var item = Core.Game.Dictionary.Items[(int)ItemType.ChangeHeroIconAndAppearance];
      Price = item.RealMoney;
      SetImage(ItemIconProperty, item.IconURL);
    }
    catch
    {
      Debug.LogError(String.Format("Change skin error: item with id '{0}' not exists!!", (int)ItemType.ChangeHeroIconAndAppearance));
      return;
    }

    Data.ItemData id;
    // A player with no entry for the item gets a count of 0.
    if (Core.Game.User.Items.TryGetValue((int)ItemType.ChangeHeroIconAndAppearance, out id))
    {
      ItemsCount = id.Count;
    }
    else
    {
      ItemsCount = 0;
    }

    // The localized sentence takes the item's name as its format argument; the name has its own
    // color and bold tags, nested inside an outer color tag that covers the whole text.
    Description = "[dca563]" +
                  String.Format(Language.PalaceWarrior_ChangeHeroAppearance_Screen.WithHelpOfItemChangingAppearanceYouAtAnyTimeCanChangeLookOfYourHero,
                                "[ffe49c][b]" + (string)Language.Items.Name[(int)ItemType.ChangeHeroIconAndAppearance] + "[/b][-]") + "[-]";
    ItemsCountText = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
    BuyAndUseButtonText = Language.Common.BuyAndApply;
    UseButtonText = Language.Common.Apply;

    // The hero's stored skin id decides which new item starts selected; if no dictionary skin has
    // that id, nothing is selected.
    int currentSkinId = Core.Game.User.GetCity(cityId).Hero.SkinId;

    Skins.Clear();
    foreach (DictionaryInfo.HeroSkin skin in Core.Game.Dictionary.HeroSkins.Values)
    {
      var item = new SkinItem(skin, ItemClickedHandler);
      if (currentSkinId == skin.Id)
      {
        SelectItem(item);
      }
      Skins.Add(item);
    }
  }

  private void ItemClickedHandler(SkinItem item)
  {
    // Unflags the previous item so that at most one SkinItem shows as selected.
    if (_currentItem != null)
      _currentItem.IsSelected = false;

    SelectItem(item);
  }

  public void OpenBankClick()
  {
  }

  #region fields
  /// <summary>
  /// Last item passed to SelectItem; set during Refresh and on every click, and read by UpdateSkin.
  /// </summary>
  private SkinItem _currentItem = null;
  #endregion

  /// <summary>
  /// Records the item, flags it and loads its skin model into HeroModelProperty for the preview.
  /// </summary>
  private void SelectItem(SkinItem item)
  {
    _currentItem = item;
    _currentItem.IsSelected = true;

    SetImage(HeroModelProperty, _currentItem.Skin.Model);
  }

  private void UpdateSkin(bool isForMoney)
  {
    // Choosing the skin the hero already wears opens a notice whose Close button goes back, and
    // nothing is sent.
    if (Core.Game.User.GetCity(Data.CityId).Hero.SkinId == _currentItem.Skin.Id)
    {
      PanelManager.OpenAlertDialog(Language.Message.Attention,
                                   Language.Message.YouHaventMadeAnyChangesToHeroIcon,
                                   PanelManager.Back,
                                   Language.Common.Close,
                                   null, null, false);
      return;
    }

    var itemInfo = DataHelper.GetItemInfo(ItemType.ChangeHeroIconAndAppearance);
    // Only the paid path checks gold against RealMoney; with a price of 50 and 30 gold, the dialog
    // offers Yes, wired to OpenBankClick, or No, which goes back.
    if (isForMoney && Core.Game.User.Money < itemInfo.RealMoney)
    {
      PanelManager.OpenAlertDialog(Language.Message.Attention,
                                   Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                                   OpenBankClick,
                                   Language.Common.Yes,
                                   PanelManager.Back,
                                   Language.Common.Noo, false);
      return;
    }

    // Sends the city, skin id, skin sex and payment mode; no local field is changed here.
    Core.Server.Hero.UpdateSkin(Data.CityId, _currentItem.Skin.Id, _currentItem.Skin.Sex, isForMoney);
  }

  public override Point PreferableSize
  {
    get { return _size; }
  }

  private readonly Point _size = new Point(768, 0, 0);
  #endregion // methods
}
