/*
 * Lists one VipMoreInfoTile per VIP level from the game dictionary inside a scroll, below a
 * spacing control. Any tile's ClickShowHandler reruns Update on the scroll and on this control, so
 * layout is recomputed whenever a tile raises it.
 */
using System.Collections.Generic;

public class VipAccoutInfoContent : DynamicControl
{
    private Scroll _scroll;
    private List<VipMoreInfoTile> _tiles;

    public VipAccoutInfoContent()
        : base("EmptyControl")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        AddChild(new SpacingControl(0, 10));

        _scroll = new Scroll();
        AddChild(_scroll);

        _tiles = new List<VipMoreInfoTile>();

        foreach (var pair in Core.Game.Dictionary.VipLevels)
        {
            var tile = new VipMoreInfoTile(pair.Value.Id);
            tile.ClickShowHandler += ShowMoreHandler;
            _tiles.Add(tile);
            _scroll.AddChild(tile);
        }
    }

    public override void Clean()
    {
        base.Clean();
        _tiles.Clear();
    }

    /// <summary>
    /// The bool is not read; every show event triggers the same relayout.
    /// </summary>
    private void ShowMoreHandler(bool value)
    {
        _scroll.Update();
        Update();
    }
}
