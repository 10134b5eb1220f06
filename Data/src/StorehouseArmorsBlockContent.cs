/*
 * Builds the storehouse armor list from Core.Game.User.Armor. When the user has no armor it shows
 * a warning block. Otherwise it shows a scroll with one StorehouseArmorItem per armor, and the
 * scroll position is kept under the key "armors" across rebuilds.
 */
using System.Collections.Generic;
public class StorehouseArmorsBlockContent : BaseBlock
{
    public StorehouseArmorsBlockContent()
        : base("EmptyControl")
    {
        _layoutType = LayoutType.Vertical;
    }
    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 0);
        }
    }

    private Scroll _scroll;
    private NoItemBlock _warning;

    protected override void CreateControls()
    {
        base.CreateControls();
        FillItems();
    }

    /// <summary>
    /// Saves the scroll position before cleaning, so that the next content block restores it.
    /// </summary>
    public override void Clean()
    {
        if (_scroll != null)
            _scroll.SavePosition("armors");
        base.Clean();
    }

    private void FillItems()
    {
        if (Core.Game.User.Armor.Count == 0)
        {
            // The warning is created once per content block and reused after that.
            if (_warning == null)
            {
                _warning = new NoItemBlock("BuildingsPanel/Blacksmith/NoArmorsWarning");
            }
            AddChild(_warning);
            return;
        }
        // Spacers of 11 units frame the scroll above and below.
        AddChild(new VBorderSpacingControl(11));
        _scroll = new Scroll();
        AddChild(_scroll);
        foreach (KeyValuePair<int, Data.ArmorData> armorData in Core.Game.User.Armor)
        {
            // Each item pairs the dictionary entry found by the armor's Id with the owned data,
            // and is followed by an 8-unit spacer.
            _scroll.AddChild(new StorehouseArmorItem(Core.Game.Dictionary.Armors[armorData.Value.Id], armorData.Value));
            _scroll.AddChild(new VBorderSpacingControl(8));
        }
        // Restores the position only after all items are added, then updates the scroll.
        _scroll.RestorePosition("armors");
        _scroll.Update();
        AddChild(new VBorderSpacingControl(11));
    }

    /// <summary>
    /// Removes the warning and cleans the scroll after saving its position.
    /// </summary>
    private void ClearItems()
    {
        if (_warning != null)
        {
            RemoveChild(_warning);
            _warning.Clean();
        }
        if (_scroll != null)
        {
            _scroll.SavePosition("armors");
            _scroll.Clean();
            _scroll = null;
        }
    }
}
