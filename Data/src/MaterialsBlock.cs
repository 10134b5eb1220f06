/*
 * Lists every material the user holds, one tile per type and class, sorted by count descending and
 * laid out four per row inside a scroll. When the user holds no materials, a warning control is
 * shown instead. The whole list is rebuilt on every MaterialChanged from the craft manager,
 * subscribed in CreateControls and removed in Clean. Tile clicks are re-raised as
 * OnMaterialClickEvent, and FrameUpdate raises OnMaterialsScrollEvent on each frame while the
 * scroll is off its resting offset.
 */
using Braredex.Vikings.Server.API.Dictionary;
using System;
using System.Collections.Generic;

public class MaterialsBlock : DynamicControl
{
    public delegate void OnClick(MaterialType type, MaterialClassType classType, int count);

    public event OnClick OnMaterialClickEvent;
    public event EmptyHandler OnMaterialsScrollEvent;

    private Scroll _scroll;
    private DynamicControl _warning;

    /// <summary>
    /// Fixed vertical frame of top spacer, container and bottom spacer; only the container's
    /// content is replaced on reset.
    /// </summary>
    private SpacingControl _topControl, _bottomControl, _container;

    public override Point PreferableSize
    {
        get
        {
            return new Point(768, 0);
        }
    }

    public MaterialsBlock() : base("EmptyControlWithBackground")
    {
        _layoutType = LayoutType.Vertical;
    }

    public void ResetMaterials()
    {
        // Removal comes first so no previous scroll or warning is left in the container.
        RemoveMaterials();
        CreateMaterials();
    }

    protected override void CreateControls()
    {
        base.CreateControls();

        Core.Game.CraftManager.MaterialChanged += UpdateMaterials;

        _topControl = new VBorderSpacingControl(25);
        _bottomControl = new VBorderSpacingControl(15);
        _container = new SpacingControl(0, 0);

        AddChild(_topControl);
        AddChild(_container);
        AddChild(_bottomControl);

        ResetMaterials();
    }

    public override void Clean()
    {
        base.Clean();

        Core.Game.CraftManager.MaterialChanged -= UpdateMaterials;
    }

    private void UpdateMaterials()
    {
        ResetMaterials();
    }

    private void CreateMaterials()
    {
        var list = new List<MaterialModel>();
        var lineCounter = 0;

        foreach (var kvp in Core.Game.User.Materials)
            foreach (var kvpClass in kvp.Value.Classes)
                list.Add(new MaterialModel(kvp.Key, kvpClass.Key, kvpClass.Value));

        // Descending by count; e.g. counts 2, 7, 5 become 7, 5, 2.
        list.Sort((it1, it2) => it2.Count - it1.Count);

        if (list.Count == 0)
        {
            if (_warning == null)
                _warning = new DynamicControl("BuildingsPanel/Blacksmith/NoMaterialsWarning");
            _container.AddChild(_warning);
            // The warning is given the block's own height.
            _warning.PreferableSize.Y = PreferableSize.Y;
        }
        else
        {
            _scroll = new Scroll();

            _container.AddChild(_scroll);

            // Each row starts with the 40-wide spacer added by CreateLine.
            HorizontalLayout container = CreateLine();

            _scroll.AddChild(container);

            foreach (var material in list)
            {
                var tile = new MaterialTile(material.Material, material.Type, Language.Materials.Name[(int)material.Type], material.Count);
                tile.OnClickEvent += TileClickHandler;
                // Every tile is preceded by a 15-wide spacer.
                container.AddChild(new SpacingControl(15, 225)); // Left Margin
                container.AddChild(tile);

                lineCounter++;
                    
                // A new row starts after every fourth tile; e.g. 9 materials give rows of 4, 4 and
                // 1, while 8 give two full rows plus a row holding only its spacer.
                if (lineCounter >= 4)
                {
                    container = CreateLine();

                    _scroll.AddChild(container);

                    lineCounter = 0;
                }
            }
            _scroll.Update();
            // The container takes the block's height so the scroll fills the frame.
            _container.PreferableSize.Y = PreferableSize.Y;
        }

        _container.Update();
    }

    private void TileClickHandler(MaterialType type, MaterialClassType classtype, int count)
    {
        if (OnMaterialClickEvent != null)
            OnMaterialClickEvent(type, classtype, count);
    }

    private void RemoveMaterials()
    {
        // Warning and scroll are each detached from the container, cleaned and nulled, so the next
        // CreateMaterials builds new ones.
        if (_warning != null)
        {
            _container.RemoveChild(_warning);
            _warning.Clean();
            _warning = null;
        }
        if (_scroll != null)
        {
            _container.RemoveChild(_scroll);

            _scroll.CleanChilds();

            _scroll.Clean();
            _scroll = null;
        }

        // Clears anything else still left in the container.
        _container.CleanChilds();
    }

    private HorizontalLayout CreateLine()
    {
        var container = new HorizontalLayout(HorizontalAnchor.Left);
        container.AddChild(new SpacingControl(40, 10));

        return container;
    }

    protected override void FrameUpdate()
    {
        base.FrameUpdate();
        // Fires on every frame while the scroll's offset is nonzero and someone is subscribed, not
        // just once per scroll.
        if (_scroll != null && _scroll.AbsoluteYOffset != 0 && OnMaterialsScrollEvent != null)
            OnMaterialsScrollEvent();
    }
}
