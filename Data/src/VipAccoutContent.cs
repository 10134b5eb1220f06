/// <summary>
/// Builds the VIP account screen once as a scroll holding a description block, a levels block and a
/// status block, with a SpacingControl(0, 6) before each. When the VIP status manager raises
/// Changed, only the status block is refreshed with UpdateBlock, and then this control reruns
/// Update. The description and levels blocks stay as first built.
/// </summary>
class VipAccoutContent : DynamicControl
{
    private Scroll _scroll;

    private VipDescriptionBlock _vipDescriptionBlock;
    private VipLevelsBlock _vipLevelsBlock;
    private VipStatusBlock _vipStatusBlock;

    public VipAccoutContent()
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
        _scroll = new Scroll();
        AddChild(_scroll);

        _scroll.AddChild(new SpacingControl(0, 6));

        _vipDescriptionBlock = new VipDescriptionBlock();
        _scroll.AddChild(_vipDescriptionBlock);

        _scroll.AddChild(new SpacingControl(0, 6));

        _vipLevelsBlock = new VipLevelsBlock();
        _scroll.AddChild(_vipLevelsBlock);

        _scroll.AddChild(new SpacingControl(0, 6));

        _vipStatusBlock = new VipStatusBlock();
        _scroll.AddChild(_vipStatusBlock);

        Core.Game.VipStatusManager.Changed += VipStatusChangedHandler;
    }

    private void VipStatusChangedHandler(VipStatusData data)
    {
        _vipStatusBlock.UpdateBlock();
        Update();
    }
}
