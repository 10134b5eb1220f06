/*
 * Stacks a combination block above a materials block and relays each material click, with its
 * type, class and count, to the combination block. The first scroll of the materials list closes
 * the combination block's info view. That handler unsubscribes itself, so later scrolls are
 * ignored.
 */
using Braredex.Vikings.Server.API.Dictionary;

public class CombinationContent : DynamicControl
{
    private CombinationBlock _combinationBlock;
    private MaterialsBlock _materialsBlock;

    public CombinationContent() : base("EmptyControl")
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0); }
    }

    public override void Clean()
    {
        base.Clean();
        // Covers the case where CreateControls has not yet created the materials block.
        if (_materialsBlock != null)
        {
            _materialsBlock.OnMaterialClickEvent -= MaterialClickHandler;
        }
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        _combinationBlock = new CombinationBlock();
        _materialsBlock = new MaterialsBlock();

        AddChild(_combinationBlock);
        AddChild(_materialsBlock);
        _materialsBlock.OnMaterialClickEvent += MaterialClickHandler;
        _materialsBlock.OnMaterialsScrollEvent += MaterialsBlockOnOnMaterialsScrollEvent;
    }

    private void MaterialsBlockOnOnMaterialsScrollEvent()
    {
        _materialsBlock.OnMaterialsScrollEvent -= MaterialsBlockOnOnMaterialsScrollEvent;
        _combinationBlock.CloseInfo();
    }

    private void MaterialClickHandler(MaterialType type, MaterialClassType classtype, int count)
    {
        _combinationBlock.SetNewMaterial(type, classtype, count);
    }
}
