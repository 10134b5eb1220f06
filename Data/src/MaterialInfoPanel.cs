/// <summary>
/// Dialog of 590 by 600 for missing craft materials. It contains a caption sized to 570, which
/// matches the MaterialInfoBackground width, and that background below it.
/// </summary>
public class MaterialInfoPanel : DynamicDialog
{
	private DialogCaptionControl _caption;

	public override global::Point PreferableSize
	{
		get
		{
			return new global::Point(590, 600, 0);
		}
	}

	public MaterialInfoPanel()
		: base("EmptyDialogWithShading")
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._caption = new DialogCaptionControl(Language.Forge_Dialog.NotEnoughMaterials, null, 570);
		base.AddChild(this._caption, -1);
		base.AddChild(new MaterialInfoBackground(), -1);
	}
}
