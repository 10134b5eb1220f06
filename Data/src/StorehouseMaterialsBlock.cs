/*
 * Lists the user's crafting materials in a scroll, with one row per class of each material. It
 * rebuilds the list whenever the craft server reports a material change or craft data updates.
 * With no materials it shows a warning block instead. The scroll position is saved under
 * "materials" before each teardown and restored after each rebuild.
 */
using Braredex.Vikings.Server.API;
using UnityEngine;

public class StorehouseMaterialsBlock : BaseBlock
{
    private Scroll _scroll;
    private DynamicControl _warning;

    public StorehouseMaterialsBlock(Braredex.Vikings.Server.API.Dictionary.ProtectionType type) : base("EmptyControl")
    {
        _layoutType = LayoutType.Vertical;
    }
    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }
    /// <summary>
    /// Saves the scroll position and cleans children, then drops the subscription made in
    /// CreateControls.
    /// </summary>
    public override void Clean()
    {
        if (_scroll != null)
        {
            _scroll.SavePosition("materials");
        }
        base.Clean();
        
        Core.Server.Craft.MaterialChanged -= MaterialChangeHandler;
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Core.Server.Craft.MaterialChanged += MaterialChangeHandler;
    }

    /// <summary>
    /// Every change type rebuilds the whole list.
    /// </summary>
    private void MaterialChangeHandler(UpdateTypes type, Data.MaterialEventData v)
    {
        ResetItems();
    }

    protected override void CraftUpdated()
    {
        base.CraftUpdated();
        ResetItems();
    }

    private void ResetItems()
    {
        ClearItems();
        FillItems();
    }

    private void FillItems()
    {
        if (Core.Game.User.Materials.Count == 0)
        {
            // The warning block is created once and added again on later empty refreshes.
            if (_warning == null)
            {
                _warning = new NoItemBlock("BuildingsPanel/Blacksmith/NoMaterialsWarning");
            }
            AddChild(_warning);
            return;
        }
        _scroll = new Scroll();
        AddChild(new VBorderSpacingControl(11));
        AddChild(_scroll);
        foreach (var materialData in Core.Game.User.Materials)
        {
            // Materials with no dictionary entry are skipped.
            if (!Core.Game.Dictionary.Materials.ContainsKey(materialData.Value.Type))
                continue;

            var material = Core.Game.Dictionary.Materials[materialData.Value.Type];
            foreach (var info in materialData.Value.Classes)
            {
                // Each class of a material becomes its own row, followed by a spacer of 5.
                _scroll.AddChild(new StorehouseMaterialItem(material, materialData.Value, info.Value, info.Key));
                _scroll.AddChild(new VBorderSpacingControl(5));
            }
        }
        AddChild(new VBorderSpacingControl(11));
        // Restores the position only after all rows are added.
        _scroll.RestorePosition("materials");
        _scroll.Update();
    }
    private void ClearItems()
    {
        if (_warning != null)
        {
            RemoveChild(_warning);
            _warning.Clean();
        }
       
        if (_scroll != null)
        {
            // The position is saved before the scroll is cleaned and set to null, so the next
            // FillItems can restore it.
            _scroll.SavePosition("materials");
            _scroll.Clean();
            _scroll = null;
        }
        CleanChilds();
    }
}
