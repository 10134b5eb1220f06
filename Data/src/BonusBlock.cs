/*
 * A bonus block with a caption whose preferred size comes from the measured widget bounds of its
 * "Table" child.
 */
using System;
using EZData;
using UnityEngine;

public class BonusBlock : BaseBlock
{
	private readonly Property<String> _privateCaptionProperty = new Property<String>();

	public BonusBlock()
		: base("Blocks/Bonus")
	{
	}

	public Property<String> CaptionProperty
	{
		get { return this._privateCaptionProperty; }
	}

	public String Caption
	{
		get { return this.CaptionProperty.GetValue(); }
		set { this.CaptionProperty.SetValue(value); }
	}

	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find(@"Table");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds widjestBounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);

			// Width is fixed at 740. Height is the content height plus 96, or plus 73 when the
			// content is 3 or less tall. For example, a height of 200 gives 296, and an empty
			// table gives 73.
			return new Point(Mathf.RoundToInt(740),
				Mathf.RoundToInt(widjestBounds.size.y + (widjestBounds.size.y > 3 ? 96 : 73)));
		}
	}
}
