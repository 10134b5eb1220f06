/*
 * Backs the dialog that unlocks an extra assault slot using the dictionary item of type
 * UnlockAssaultSlot in the Invite group. UpdateControls finds that item, keeps it in the item
 * field and fills the bound EZData properties with its price, icon, the owned count and texts. Use
 * and BuyAndUse both send AssaultExtend for the assault stored in Data under "assaultData", then
 * go back. Use passes false, while BuyAndUse passes true after checking the user's money against
 * the item price. BuyAndUse reads the item field, so UpdateControls must have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnlockAssaultSlotContent : DynamicControl
{
    private DictionaryInfo.Item item;
    private CityData city;
    /// <summary>
    /// How many of these items the user owns, 0 when there is no user item; it drives Count and
    /// whether the buy button shows.
    /// </summary>
    private int _count;

    private readonly EZData.Property<string> _privateCountProperty = new EZData.Property<string>();
    private readonly EZData.Property<string> _privateItemCountTitileProperty = new EZData.Property<string>();
    private readonly EZData.Property<int> _privatePriceProperty = new EZData.Property<int>();
    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    private readonly EZData.Property<string> _privateItemDescriptionProperty = new EZData.Property<string>();
    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();
    private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();

    public UnlockAssaultSlotContent()
        : base("Assault/UnlockAssaultSlotControl")
    {

    }

    public EZData.Property<string> CountProperty
    {
        get { return _privateCountProperty; }
    }

    public string Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    public EZData.Property<string> ItemCountTitileProperty
    {
        get { return _privateItemCountTitileProperty; }
    }

    public string ItemCountTitile
    {
        get { return ItemCountTitileProperty.GetValue(); }
        set { ItemCountTitileProperty.SetValue(value); }
    }

    public EZData.Property<int> PriceProperty
    {
        get { return _privatePriceProperty; }
    }

    public int Price
    {
        get { return PriceProperty.GetValue(); }
        set { PriceProperty.SetValue(value); }
    }

    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public EZData.Property<string> ItemDescriptionProperty
    {
        get { return _privateItemDescriptionProperty; }
    }

    public string ItemDescription
    {
        get { return ItemDescriptionProperty.GetValue(); }
        set { ItemDescriptionProperty.SetValue(value); }
    }

    public EZData.Property<bool> BuyButtonVisibleProperty
    {
        get { return _privateBuyButtonVisibleProperty; }
    }

    public bool BuyButtonVisible
    {
        get { return BuyButtonVisibleProperty.GetValue(); }
        set { BuyButtonVisibleProperty.SetValue(value); }
    }

    public EZData.Property<string> CaptionProperty
    {
        get { return _privateCaptionProperty; }
    }

    public string Caption
    {
        get { return CaptionProperty.GetValue(); }
        set { CaptionProperty.SetValue(value); }
    }

    public virtual void Use()
    {
        // Passes false where BuyAndUse passes true after its price check; the dialog then closes
        // with Back.
        Core.Server.Assault.AssaultExtend(Data.Get<AssaultData>("assaultData").Id, false);
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    public virtual void BuyAndUse()
    {
        // With too little money, for example Money 40 against RealMoney 50, an alert opens: Yes
        // opens the bank and No goes back. The method then returns before any sound or server
        // call.
        if (Core.Game.User.Money < item.RealMoney)
        {
            BillingStatistics.SetTriggerType(DepositTriggerType.RenameHero, item.Id.ToString());

            PanelManager.OpenAlertDialog(Language.Message.Attention,
                Language.Message.ImpossibleToPerformActionNotEnoughGoldGoToBankToBuyGold,
                PanelManager.OpenBank, Language.Common.Yes,
                PanelManager.Back, Language.Common.Noo, false);

            return;
        }
        SoundManager.Instance.PlaySoundByName("purchase", "");
        Core.Server.Assault.AssaultExtend(Data.Get<AssaultData>("assaultData").Id, true);
        SoundManager.Instance.PlaySoundByName("window_close", false);
        PanelManager.Back();
    }

    protected override void UpdateControls()
    {
        base.UpdateControls();

        city = Core.Game.User.GetCity(Data.CityId);

        // Every dictionary item is checked, and a match on both group and type overwrites the
        // field. With several matches the last one enumerated wins; with none, the field keeps its
        // earlier value.
        foreach (KeyValuePair<int, DictionaryInfo.Item> value in Core.Game.Dictionary.Items)
        {
            if (value.Value.ItemGroup != Braredex.Vikings.Server.API.Dictionary.ItemGroup.Invite)
            {
                continue;
            }

            if (value.Value.Type != Braredex.Vikings.Server.API.Dictionary.ItemType.UnlockAssaultSlot)
            {
                continue;
            }
            item = value.Value;
        }

        var data = DataHelper.GetUserItem(item.Id);

        Price = item.RealMoney;
        _count = data != null ? data.Count : 0;

        SetImage(ImageProperty, item.IconURL);
        ItemCountTitile = Language.PalaceWarrior_ChangeHeroAppearance_Screen.PlayerHas;
        Count = Helper.FormatNumberWithSeparator(_count);
        // The buy button shows only when the user owns none: a _count of 0 shows it and 1 hides
        // it.
        BuyButtonVisible = _count < 1;
        Caption = Language.OnslaughtMoreDetailed_Dialog.YouCanDeblockThisSlotAndLetOneMoreJarlTakePartInOnslaught;
        // The item name is put into the localized sentence through string.Format. The name is
        // wrapped in color and bold markup, and the whole sentence in a color tag.
        ItemDescription = "[dca563]" + string.Format(Language.OnslaughtMoreDetailed_Dialog.WithHelpOfItemNYouCanOpenAdditionalSlotForOneMoreParticipantOfOnslaught, "[ffe49c][b]" + Language.Items.Name[item.Id] + "[/b][-]") + "[-]";

    }
}
