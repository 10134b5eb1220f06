
/// <summary>
/// Dialog on the shaded empty prefab whose only content is a ChestBlock.
/// </summary>
public class ChestPanel : DynamicDialog
{
    public ChestPanel() : base("EmptyDialogWithShading")
    {
    }

    
    protected override void CreateControls()
	{
		base.CreateControls();

        AddChild(new ChestBlock());
	}
}
