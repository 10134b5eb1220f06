/*
 * A control that lists chest contents as one row per item id and count, sized from the measured
 * bounds of its Table child.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopItemBonusBlock : DynamicControl
{
    public ShopItemBonusBlock()
    : base("GameItemBonus")
    {
    }

    protected override Transform ContentTransform
    {
        get { return Instance.transform.Find("Table"); }
    }

    public override Point PreferableSize
    {
        get
        {
            // The height is the measured table height plus 17, rounded, so 83.4 gives 100; the
            // width is fixed at 736.
            var b = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            return new Point(736, Mathf.RoundToInt(b.size.y + 17));
        }
    }

    public void FillItems(Dictionary<int, int> bonusItems, bool autoLoadImage)
    {
        // Rows are appended, so callers clear old children first.
        foreach (var kvp in bonusItems)
        {
            var item = new ShopItemBonusItem();
            item.AutoLoadImage = autoLoadImage;
            item.SetItem(kvp.Key, kvp.Value);
            AddChild(item);
        }
    }

    public void LoadImage()
    {
        var items = GetChilds<ShopItemBonusItem>();

        for (var i = 0; i < items.Count; i++)
            items[i].LoadImage();
    }
}
