/*
 * Hosts the storehouse armor list and rebuilds it whenever the server reports an armor change.
 * CreateControls subscribes to Core.Server.Craft.ArmorChanged and adds a first content block, the
 * handler replaces that block with a new one, and Clean unsubscribes so a cleaned block gets no
 * more rebuilds.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class StorehouseArmorsBlock : BaseBlock
{
    private StorehouseArmorsBlockContent _content;

    public StorehouseArmorsBlock(ProtectionType type)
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

    public override void Clean()
    {
        base.Clean();
        Core.Server.Craft.ArmorChanged -= ArmorChangeHandler;
    }

    /// <summary>
    /// Ignores the update type and data, because the new content block re-reads the user's armor
    /// itself.
    /// </summary>
    private void ArmorChangeHandler(UpdateTypes type, Data.ArrayData<Data.ArmorData> data)
    {
        if (_content != null)
        {
            // Removes and cleans the old content before the new one is added, so only one list is
            // shown.
            RemoveChild(_content);
            _content.Clean();
            _content = null;
            CleanChilds();
        }
        _content = new StorehouseArmorsBlockContent();
        AddChild(_content);
        Update();
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Core.Server.Craft.ArmorChanged += ArmorChangeHandler;
        _content = new StorehouseArmorsBlockContent();
        AddChild(_content);
    }
}
