/*
 * A buyable item that offers a use button when the user holds some of it, or a buy-and-use button
 * with a price when the count is zero or less. UpdateData sets the labels and the state, and every
 * user data refresh switches the buttons by Count through UpdateItemState. The switch is skipped
 * while the shared WaitingForUse flag is set, so the buttons stay as they are during any
 * buy-and-use chain and update on the refresh that follows its End.
 */
using UnityEngine;

public class ResourceItem : BuyableItem
{
    public ResourceItem(string prefabName="GameItem")
    : base(prefabName)
    {
    }

    private readonly EZData.Property<bool> _privateBuyAndUseButtonVisibleProperty = new EZData.Property<bool>();
    public EZData.Property<bool> BuyAndUseButtonVisibleProperty
    {
        get { return _privateBuyAndUseButtonVisibleProperty; }
    }

    public bool BuyAndUseButtonVisible
    {
        get { return BuyAndUseButtonVisibleProperty.GetValue(); }
        set { BuyAndUseButtonVisibleProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateBuyAndUseButtonTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BuyAndUseButtonTextProperty
    {
        get { return _privateBuyAndUseButtonTextProperty; }
    }

    public string BuyAndUseButtonText
    {
        get { return BuyAndUseButtonTextProperty.GetValue(); }
        set { BuyAndUseButtonTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<GameObject> _privateUseButtonGameObjectProperty = new EZData.Property<GameObject>();
    public EZData.Property<GameObject> UseButtonGameObjectProperty
    {
        get { return _privateUseButtonGameObjectProperty; }
    }

    public GameObject UseButtonGameObject
    {
        get { return UseButtonGameObjectProperty.GetValue(); }
        set { UseButtonGameObjectProperty.SetValue(value); }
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

    protected override void UpdateData()
    {
        base.UpdateData();

        // State is reassigned on every data update, after the base update has run.
        State = 3;

        BuyAndUseButtonText = Language.Common.BuyAndApply;
        UseButtonText = Language.Common.Apply;
    }

    protected override void UpdateUserData()
    {
        base.UpdateUserData();
        UpdateItemState();
    }

    private void UpdateItemState()
    {
        Core.LogVerbose("UpdateItemState: waiting={0}, count={1}", WaitingForUse, Count);

        // WaitingForUse is static, so a chain started by any buyable item skips this. The base
        // WaitUseCommandHandler clears the flag before it calls UpdateUserData, so the final
        // refresh does take effect.
        if (WaitingForUse) 
            return;

        // Count 2 shows Use and hides the price and buy-and-use; Count 0 or a negative count shows
        // buy-and-use with the price.
        if (Count > 0)
        {
            UseButtonVisible = true;
            BuyAndUseButtonVisible = false;
            PriceVisible = false;
        }
        else
        {
            UseButtonVisible = false;
            BuyAndUseButtonVisible = true;
            PriceVisible = true;
        }
    }
}
