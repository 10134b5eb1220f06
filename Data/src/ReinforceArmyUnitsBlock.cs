/*
 * ReinforceArmyBlock with the hero hidden, built from the Common/ArmyUnitsBlock prefab.
 */
using Data;
using UnityEngine;

class ReinforceArmyUnitsBlock : ReinforceArmyBlock
{
    public ReinforceArmyUnitsBlock(ReinforceData reinforce) : base(reinforce, false, "Common/ArmyUnitsBlock") {}

    public override Point PreferableSize
    {
        get
        {
            var bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
            // Fixed width of 740; the height is the content bounds plus 150, so 320 gives 470.
            return new Point(Mathf.RoundToInt(740), Mathf.RoundToInt(bounds.size.y + 150));
        }
    }


}
