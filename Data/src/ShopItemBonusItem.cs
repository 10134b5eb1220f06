/*
 * One row of a bonus block: it shows an item's name and a count and can load the item's icon.
 * SetItem stores the id that LoadImage later looks up in the game dictionary, and Clean stops a
 * wait keyed by this instance.
 */
using UnityEngine;

public class ShopItemBonusItem : DynamicControl
{
    private int _id;

    public ShopItemBonusItem(string prefabName="GameItemBonusItem")
    : base(prefabName)
    {
    }

    private readonly EZData.Property<string> _privateBonusTextProperty = new EZData.Property<string>();
    public EZData.Property<string> BonusTextProperty
    {
        get { return _privateBonusTextProperty; }
    }

    public string BonusText
    {
        get { return BonusTextProperty.GetValue(); }
        set { BonusTextProperty.SetValue(value); }
    }

    private readonly EZData.Property<string> _privateCurrentBonusValueProperty = new EZData.Property<string>();
    public EZData.Property<string> CurrentBonusValueProperty
    {
        get { return _privateCurrentBonusValueProperty; }
    }

    public string CurrentBonusValue
    {
        get { return CurrentBonusValueProperty.GetValue(); }
        set { CurrentBonusValueProperty.SetValue(value); }
    }

    private readonly EZData.Property<Texture2D> _privateImageProperty = new EZData.Property<Texture2D>();
    public EZData.Property<Texture2D> ImageProperty
    {
        get { return _privateImageProperty; }
    }

    public Texture2D Image
    {
        get { return ImageProperty.GetValue(); }
        set { ImageProperty.SetValue(value); }
    }

    public bool AutoLoadImage { get; set; }

    /// <summary>
    /// AutoLoadImage must be set before this call for the image to load here, as FillItems does; a
    /// count of 3 shows x3.
    /// </summary>
    public void SetItem(int id, int count)
    {
        _id = id;
        CurrentBonusValue = "x" + count;
        BonusText = Language.Items.Name[id];

        if (AutoLoadImage)
            LoadImage();
    }

    public override void Clean()
    {
        base.Clean();
        // The wait name is keyed by this instance's hash code.
        Helper.StopWait("ShopItemBonusItem.LoadImage." + GetHashCode());
    }

    public void LoadImage()
    {
        // Uses the id stored by SetItem, so SetItem must run first.
        var item = Core.Game.Dictionary.Items[_id];
        SetImage(ImageProperty, item.IconURL);
    }
}
