/*
 * A shop entry with buy and use buttons and an optional block listing chest contents.
 * CreateControls turns automatic image loading off and shows the buy button and price. UpdateData
 * sets the labels, decides the use button, and creates or toggles the bonus block, while
 * UpdateUserData recomputes the use button after each count refresh. LoadImage loads the block's
 * images when asked, and PreferableSize reports the widget's own size while the inner content is
 * inactive.
 */
using UnityEngine;

public class ShopItem : BuyableItem
{
    private ShopItemBonusBlock _bonusBlock;

    public ShopItem(string prefabName="GameItem")
    : base(prefabName)
    {
    }

    private readonly EZData.Property<string> _privateUseButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> UseButtonTextProperty
    {
        get { return _privateUseButtonTextProperty; }
    }

    public string UseButtonText
    {
        get { return UseButtonTextProperty.GetValue(); }
        set { UseButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateUseButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> UseButtonVisibleProperty
    {
        get { return _privateUseButtonVisibleProperty; }
    }

    public bool UseButtonVisible
    {
        get { return UseButtonVisibleProperty.GetValue(); }
        set { UseButtonVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBuyButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyButtonTextProperty
    {
        get { return _privateBuyButtonTextProperty; }
    }

    public string BuyButtonText
    {
        get { return BuyButtonTextProperty.GetValue(); }
        set { BuyButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<bool> _privateBuyButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BuyButtonVisibleProperty
    {
        get { return _privateBuyButtonVisibleProperty; }
    }

    public bool BuyButtonVisible
    {
        get { return BuyButtonVisibleProperty.GetValue(); }
        set { BuyButtonVisibleProperty.SetValue(value); }
    }

    protected override Transform ContentTransform
    {
        // Content for this item is rooted at InnerContent.
        get { return InnerContent.transform; }      
    }

    public override Point PreferableSize
    {
        get
        {
            // While InnerContent is inactive, the current widget size is returned unchanged.
            if (!InnerContent.activeInHierarchy)
                return new Point(UIWidget.width, UIWidget.height);

            // The full block height is added, with no minus 6 as in the alliance and inventory
            // items; a block of height 100 gives 768 x 331.
            var h = _bonusBlock != null && _bonusBlock.Visible ? _bonusBlock.PreferableSize.Y : 0;
            return new Point(768, 231 + h);
        }
    }

    public override void LoadImage()
    {
        base.LoadImage();

        if (Item == null || _bonusBlock == null || !_bonusBlock.Visible)
            return;

        _bonusBlock.LoadImage();
    }

    protected override void CreateControls()
    {
        // Turned off before base.CreateControls, so the bonus entries filled later are created
        // without automatic loading.
        AutoLoadImage = false;
        base.CreateControls();

        State = 1;

        BuyButtonVisible = true;
        PriceVisible = true;
    }

    protected override void UpdateData()
    {
        base.UpdateData();

        // Use needs an item usable from the shop and a positive count; Count 0 hides it.
        UseButtonVisible = Item != null && Item.IsUseShop && Count > 0;

        BuyButtonText = Language.Common.Buy;
        UseButtonText = Language.Common.Apply;

        // The bonus block is only built once an instance exists.
        if (Instance == null)
            return;

        var hasChilds = Item != null && Item.ChestItems.Count > 0;

        if (hasChilds)
        {
            // On the first pass a spacing control and the block are added; later calls only show
            // the block again.
            if (_bonusBlock == null)
            {
                AddChild(new VBorderSpacingControl(220));
                _bonusBlock = new ShopItemBonusBlock();
                AddChild(_bonusBlock);
            }
            else
                _bonusBlock.Visible = true;

            // Cleared before filling, so repeated updates do not stack entries.
            _bonusBlock.CleanChilds();
            _bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);
        }
        else if (_bonusBlock != null) _bonusBlock.Visible = false;
    }

    protected override void UpdateUserData()
    {
        base.UpdateUserData();
        // Recomputed here because Count can change without a data update.
        UseButtonVisible = Item.IsUseShop && Count > 0;
    }
}
