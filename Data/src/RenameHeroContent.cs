/*
 * Rename form for the hero of the city given by Data.CityId. UpdateControls puts the current name
 * into the input and finds the in-game HeroAppearance item that pays for a rename. It then shows
 * that item's price, the number owned, and a description, and shows the buy button only when none
 * is owned. Use sends a rename that spends an owned item. BuyAndUse first checks the user's gold,
 * then sends the rename with the buy flag set. Both normalize the input, validate it with
 * IsCorrectName, and go back after sending.
 */
using Data;
using DictionaryInfo;
using EZData;
using UnityEngine;
using System.Collections.Generic;

public class RenameHeroContent : DynamicControl
{
    private DictionaryInfo.Item item;
    private CityData city;
    private Transform inputLabel;
    /// <summary>
    /// The number of rename items the user owns, or 0 when none.
    /// </summary>
    private int Count; 

    public RenameHeroContent() : base("RenameHeroControl")
    {
    }

    private readonly EZData.Property<string> _privateCountTextProperty = new EZData.Property<string>();
    public EZData.Property<string> CountTextProperty { get { return _privateCountTextProperty; } }
    public string CountText { get { return CountTextProperty.GetValue(); } set { CountTextProperty.SetValue(value); } }

    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    public EZData.Property<int> PriceProperty { get { return _privatePriceProperty; } }
    public int Price { get { return PriceProperty.GetValue(); } set { PriceProperty.SetValue(value); } }

    private readonly EZData.Property<UnityEngine.Texture2D> _privateImageProperty = new EZData.Property<UnityEngine.Texture2D>();
    public EZData.Property<UnityEngine.Texture2D> ImageProperty { get { return _privateImageProperty; } }
    public UnityEngine.Texture2D Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

    private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();
    public EZData.Property<string> ItemDescriptionProperty { get { return _privateItemDescriptionProperty; } }
    public string ItemDescription { get { return ItemDescriptionProperty.GetValue(); } set { ItemDescriptionProperty.SetValue(value); } }

    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BuyButtonVisibleProperty { get { return _privateBuyButtonVisibleProperty; } }
    public bool BuyButtonVisible { get { return BuyButtonVisibleProperty.GetValue(); } set { BuyButtonVisibleProperty.SetValue(value); } }

    public virtual void Use()
    {
        // inputLabel is found in UpdateControls, which must have run before this button handler.
        string input = inputLabel.GetComponent<UIInputEx>().value;
        // The checks and the request use the trimmed, space-normalized text rather than the raw
        // input.
        input = Helper.stripMultipleSpaces(input.Trim());

        if (!IsCorrectName(input)) {
            return;
        }
        Core.Server.Hero.RenameHero(Data.CityId, input, false);
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    public virtual void BuyAndUse()
    {
        string input = inputLabel.GetComponent<UIInputEx>().value;
        input = Helper.stripMultipleSpaces(input.Trim());

        if (!IsCorrectName(input)) {
            return;
        }

        // When the user has less gold than the item's price, the deposit trigger is tagged with
        // the item id. A dialog then offers the bank on Yes and goes back on No, and no rename is
        // sent.
        if (Core.Game.User.Money < item.RealMoney)
        {
            BillingStatistics.SetTriggerType(DepositTriggerType.RenameHero, new string[]{item.Id.ToString()});
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold, PanelManager.OpenBank, Language.Common.Yes, PanelManager.Back, Language.Common.Noo);
            return;
        }

        SoundManager.Instance.PlaySoundByName("purchase");
        // The true flag asks the server to buy the item and use it in the same request.
        Core.Server.Hero.RenameHero(Data.CityId, input, true); // use and buy immediately

        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    /// <summary>
    /// Checks run in order: unchanged name, then empty, then a length from 3 to 12 inclusive. "Ox"
    /// fails with 2 characters, a 12-character name passes, and 13 fails. Each failure opens a
    /// dialog whose button calls PanelManager.Back and returns false.
    /// </summary>
    private bool IsCorrectName(string input)
    {
        if (input.Equals(city.Hero.Name))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaventMadeAnyChangesToHeroName, PanelManager.Back, Language.Common.Back);
            return false;
        }

        if (string.IsNullOrEmpty(input))
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.SuchHeroNameIsUnacceptable, PanelManager.Back, Language.Common.Back);
            return false;
        }

        if (input.Length < 3 || input.Length > 12)
        {
            PanelManager.OpenAlertDialog(Language.Message.Attention, Language.Message.YouHaveToEnterAtLeast3Symbols, PanelManager.Back, Language.Common.Close);
            return false;
        }
        return true;
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();
        // The city is looked up again on each update, and IsCorrectName compares the input against
        // this city's hero name.
        city = Core.Game.User.GetCity(Data.CityId);

        Transform topContent = UIWidget.transform.FindChild("TopContent");
        inputLabel = topContent.FindChild("HeroNameInput");
        inputLabel.GetComponent<UILabel>().text = city.Hero.Name;
        // Both the label text and the input value are set so the field starts with the current
        // name.
        inputLabel.GetComponent<UIInputEx>().value = city.Hero.Name;

        // Only in-game HeroAppearance items qualify; if several match, the last one enumerated is
        // kept.
        foreach(KeyValuePair<int, DictionaryInfo.Item> kv in Core.Game.Dictionary.Items)
        {
            if (kv.Value.ItemGroup != Braredex.Vikings.Server.API.Dictionary.ItemGroup.InGame)
                continue;

            if (kv.Value.Type != Braredex.Vikings.Server.API.Dictionary.ItemType.HeroAppearance)
                continue;

            item = kv.Value;
        }

        ItemData itemData = DataHelper.GetUserItem(item.Id);
        Price = item.RealMoney;
        // A user with no such item gets a count of 0.
        Count = itemData == null ? 0 : itemData.Count; 
        SetImage(ImageProperty, item.IconURL);
        CountText = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas + " x" + Count;
        // The buy button appears only when the user owns no rename item.
        BuyButtonVisible = Count < 1;
        // The description is wrapped in NGUI color markup, with the item name bold and in a second
        // color.
        ItemDescription = "[dca563]" + 
                          string.Format(Language.PalaceWarrior_Dialog.WithHelpOfItemRenamingHeroYouCanAtAnyMomentChangeNameOfYourHero,
                          "[ffe49c][b]" + (string)Language.Items.Name[item.Id] + "[/b][-]") + "[-]";
    }
}
