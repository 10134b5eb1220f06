/*
 * Wraps a CraftArmorImproveBlock between two spacers and forwards material selections to it.
 * UpdatePercentage works only after CreateControls has created the inner block.
 */
using System.Collections.Generic;

public class CraftArmorBottomBlock : BaseBlock
{
	private readonly DictionaryInfo.Armor _armor;

	private CraftArmorImproveBlock _improveBlock;

	public override Point PreferableSize
	{
		get
		{
			// Width is fixed at 768 and height is left at zero.
			return new Point(768, 0,0);
		}
	}

	public CraftArmorBottomBlock(DictionaryInfo.Armor armor) : base("EmptyControlWithBackground")
	{
		this._armor = armor;
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._improveBlock = new CraftArmorImproveBlock(this._armor);
		this.AddChild(new VBorderSpacingControl(15), -1);
		this.AddChild(this._improveBlock, -1);
		this.AddChild(new VBorderSpacingControl(15), -1);
		this.Update();
	}

	public void UpdatePercentage(Dictionary<MaterialSlot, CraftSelectedMaterial> selectedMaterials)
	{
		this._improveBlock.UpdatePercentage(selectedMaterials);
	}
}
