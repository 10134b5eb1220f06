/*
 * Shows an item the user already owns, with a use button when the item can be used from the shop
 * and a warning otherwise. CreateControls builds a hidden bonus block up front, UpdateData fills
 * it from the item's chest contents, and LoadImage loads the block's images on demand because
 * automatic image loading is off. Change notifications for other items are ignored, and a removal
 * of this item cleans the control.
 */
using System.Collections.Generic;

public class InventoryItem : BaseItem
{
    public InventoryItem(string prefabName="GameItem")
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

    private readonly EZData.Property<bool> _privateUseWarningVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> UseWarningVisibleProperty
    {
        get { return _privateUseWarningVisibleProperty; }
    }

    public bool UseWarningVisible
    {
        get { return UseWarningVisibleProperty.GetValue(); }
        set { UseWarningVisibleProperty.SetValue(value); }
    }

    private ShopItemBonusBlock _bonusBlock;

    public override Point PreferableSize
    {
        get
        {
            // A visible block of preferable height 100 gives 768 x 322; otherwise the size is 768
            // x 228.
            var h = _bonusBlock != null && _bonusBlock.Visible ? _bonusBlock.PreferableSize.Y - 6 : 0;
            return new Point(768, 228 + h);
        }
    }

    public override void LoadImage()
    {
        base.LoadImage();

        // Bonus images are loaded only for a visible block, since its entries were filled with
        // automatic loading off.
        if (Item == null || _bonusBlock == null || !_bonusBlock.Visible) 
            return;

        _bonusBlock.LoadImage();
    }

    protected override void ItemsChangedHandler(UpdateTypes type, List<int> list)
    {
        // Change lists that do not contain this item's id are ignored.
        if (Item == null || !list.Contains(Item.Id))
            return;

        base.ItemsChangedHandler(type, list);

        // After the base handling, a removal of this item cleans the control.
        if (type == UpdateTypes.Remove)
            Clean();
    }

    protected override void CreateControls()
    {
        // Set before base.CreateControls, so the base already sees automatic loading off.
        AutoLoadImage = false;
        base.CreateControls();

        // The block is built once here and hidden; UpdateData only refills and toggles it.
        AddChild(new VBorderSpacingControl(220));
        _bonusBlock = new ShopItemBonusBlock();
        AddChild(_bonusBlock);
        _bonusBlock.Visible = false;

        State = 2;
    }

    protected override void UpdateData()
    {
        base.UpdateData();

        if (Item == null)
            return;

        UseButtonText = Language.Common.Apply;
        UseFromStore = Language.Items_Store_Dialog.YouCantUseFromStore;

        // Exactly one of the use button and the warning is visible.
        UseButtonVisible = Item.IsUseShop;
        UseWarningVisible = !Item.IsUseShop;

        if (_bonusBlock == null || Instance == null)
            return;

        // Cleared before the visibility check, so an item without chest contents leaves an empty,
        // hidden block.
        _bonusBlock.CleanChilds();
        LockUpdate(true);
        _bonusBlock.Visible = Item != null && Item.ChestItems.Count > 0;

        if (_bonusBlock.Visible) 
            _bonusBlock.FillItems(Item.ChestItems, AutoLoadImage);

        LockUpdate(false);
    }
}
