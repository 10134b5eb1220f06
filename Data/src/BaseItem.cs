/*
 * Base card for one dictionary item, with bindable title, description, count, image, state and
 * selection values. SetItem stores the item, attaches ItemsChangedHandler to
 * ItemManager.ItemsChanged while an item is set and detaches it for null. UpdateData then fills
 * the texts, the owned count and, if AutoLoadImage is on, the icon. Later item changes refresh
 * only the count, and only when the changed ids include this item. Use raises UseClick with a
 * UseItemData whose Result the handlers may set, and Pooled drops the handlers and the item so the
 * card can be reused.
 */
#region

using System.Collections.Generic;
using EZData;
using UnityEngine;
using Braredex.Vikings.Server.API.Dictionary;
#endregion

public class BaseItem : DynamicControl
{
    public const int    SHOP_STATE              = 1;
    public const int    INVENTORY_STATE         = 2;
    public const int    RESOURCE_STATE          = 3;
    public const int    ALLIANCE_MARKET_STATE   = 4;

    /// <summary>
    /// Handlers get a UseItemData and may set its Result, which FireUseClick returns.
    /// </summary>
    public event ParameterHandler<UseItemData> UseClick;

    public DictionaryInfo.Item Item { get; private set; }

    public bool AutoLoadImage { get; set; }

    /// <summary>
    /// True while ItemsChangedHandler is attached, so repeated SetItem calls with items attach it
    /// only once.
    /// </summary>
    private bool _subscribed;
    private GameObject _innerContent;

    private readonly Property<string> _privateItemCountTitileProperty = new Property<string>();
    public Property<string> ItemCountTitileProperty
    {
        get { return _privateItemCountTitileProperty; }
    }
    public string ItemCountTitile
    {
        get { return ItemCountTitileProperty.GetValue(); }
        set { ItemCountTitileProperty.SetValue(value); }
    }

    private readonly Property<int> _privateCountProperty = new Property<int>();
    public Property<int> CountProperty
    {
        get { return _privateCountProperty; }
    }
    public int Count
    {
        get { return CountProperty.GetValue(); }
        set { CountProperty.SetValue(value); }
    }

    private readonly Property<string> _privateTitleProperty = new Property<string>();
    public Property<string> TitleProperty
    {
        get { return _privateTitleProperty; }
    }
    public string Title
    {
        get { return TitleProperty.GetValue(); }
        set { TitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateUseFromStoreProperty = new Property<string>();
    public Property<string> UseFromStoreProperty
    {
        get { return _privateUseFromStoreProperty; }
    }
    public string UseFromStore
    {
        get { return UseFromStoreProperty.GetValue(); }
        set { UseFromStoreProperty.SetValue(value); }
    }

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

    private readonly Property<int> _privateStateProperty = new Property<int>();
    public Property<int> StateProperty
    {
        get { return _privateStateProperty; }
    }
    public int State
    {
        get { return StateProperty.GetValue(); }
        set { StateProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateSuitableMarkVisibleProperty = new Property<bool>();
    public Property<bool> SuitableMarkVisibleProperty
    {
        get { return _privateSuitableMarkVisibleProperty; }
    }
    public bool SuitableMarkVisible
    {
        get { return SuitableMarkVisibleProperty.GetValue(); }
        set { SuitableMarkVisibleProperty.SetValue(value); }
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

    private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
    public Property<bool> SelectedProperty
    {
        get { return _privateSelectedProperty; }
    }
    public bool Selected
    {
        get { return SelectedProperty.GetValue(); }
        set { SelectedProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateCountNumberVisibleProperty = new Property<bool>();
    public Property<bool> CountNumberVisibleProperty
    {
        get { return _privateCountNumberVisibleProperty; }
    }

    public bool CountNumberVisible
    {
        get { return CountNumberVisibleProperty.GetValue(); }
        set { CountNumberVisibleProperty.SetValue(value); }
    }

    public BaseItem(string prefabName = "GameItem") : base(prefabName)
    {
        AutoLoadImage = true;
    }

    public virtual void Use()
    {
        if (IsPanelCleaning)
        {
            return;
        }

        FireUseClick(false);
    }

    public GameObject InnerContent
    {
        get
        {
            // Looked up once under Instance and cached; Unity's object truthiness makes a
            // destroyed cached object test false, so it is found again. The prefab needs a child
            // named Background.
            if (!_innerContent && Instance)
            {
                _innerContent = Instance.transform.Find("Background").gameObject;
            }
            return _innerContent;
        }
    }

    public virtual void SetItem(DictionaryInfo.Item item)
    {
        Item = item;
        if (item != null)
        {
            if (!_subscribed) Core.Game.ItemManager.ItemsChanged += ItemsChangedHandler;
            _subscribed = true;
        }
        else
        {
            if (_subscribed) Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;
            _subscribed = false;
        }

        // Runs for null too, so clearing the item also clears the image.
        UpdateData();
    }

    public virtual void LoadImage()
    {
        if (Item == null) return;
        SetImage(ImageProperty, Item.IconURL);
    }

    public override void Clean()
    {
        base.Clean();

        // Removing a handler that is not attached does nothing, so this also holds when SetItem
        // never subscribed.
        Core.Game.ItemManager.ItemsChanged -= ItemsChangedHandler;

        // Same key as in UpdateData, tied to this instance's hash code.
        Helper.StopWait("ShopItem.LoadImage." + GetHashCode());
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        CountNumberVisible = true;
        UpdateData();
    }

    protected virtual void UpdateData()
    {
        Helper.StopWait("ShopItem.LoadImage." + GetHashCode()); // Уберем загрузку иконки, чтобы не ломать состояставляющие

        // The image is cleared before the null check, so a card left without an item shows no old
        // icon.
        SetImage(ImageProperty, null);

        if (Item == null) return;

        Title = Language.Items.Name[Item.Id];

        // In the editor an untranslated name shows as "+" plus the dictionary name, e.g. "+Axe".
        if (Application.isEditor && string.IsNullOrEmpty(Title))
        {
            Title = "+" + Item.Name;
        }

        ItemCountTitile = Language.Items_Store_Dialog.PlayerHas2;
        Description = Language.Items.Description_tech[Item.Id];

        UpdateUserData();

        // With AutoLoadImage off the icon waits for an explicit LoadImage, as ItemShopContent does
        // when a card becomes visible.
        if (AutoLoadImage) LoadImage();
    }

    protected virtual void UpdateUserData()
    {
        if (Item == null) return;

        var userItem = DataHelper.GetUserItem(Item.Id);
        // An item the user doesn't own shows a count of 0.
        Count = userItem != null ? userItem.Count : 0;
    }

    protected virtual void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        // Changes to other ids are ignored; only the count is refreshed, not the texts or image.
        if (Item == null || !list.Contains(Item.Id)) return;
        UpdateUserData();
    }

    protected override void RectChanged()
    {
        base.RectChanged();

        var background = Instance.transform.Find("Background");
        if (!background)
        {
            return;
        }
        var widget = background.GetComponent<UIWidget>();
        if (!widget)
        {
            return;
        }

        // Keeps the Background widget 9 units shorter than this control's widget, e.g. 181 gives
        // 172; a missing Background or widget leaves sizes untouched.
        widget.height = UIWidget.height - 9;
    }

    /// <summary>
    /// Returns false when nothing is subscribed; otherwise Result after every handler ran, which
    /// stays false unless one of them sets it.
    /// </summary>
    protected bool FireUseClick(bool money)
    {
        if (UseClick == null)
        {
            return false;
        }

        var data = new UseItemData(Item, money);

        UseClick(data);

        return data.Result;
    }

    public override void Pooled()
    {
        base.Pooled();
        // Subscribers are dropped before reuse, and SetItem(null) then detaches from ItemsChanged
        // and clears the image.
        UseClick = null;
        SetItem(null);
    }

    #region Nested type: UseItemData

    /// <summary>
    /// Этот класс обеспечивает передачу атрибутов из BaseItem и возможность одному из обработок выставить флаг операциии выполнена или нет. По умолчанию все обработчики считают, что опрерация оболанса была выполнена.
    /// </summary>
    public class UseItemData
    {
        /// <summary>
        /// Money is false for a plain Use; ItemShopContent ignores clicks where it is true.
        /// </summary>
        public UseItemData(DictionaryInfo.Item item, bool money = false)
        {
            Item = item;
            Money = money;
        }

        public DictionaryInfo.Item Item { get; private set; }
        public bool Money { get; private set; }

        public bool Result { get; set; }
    }

    #endregion
}
