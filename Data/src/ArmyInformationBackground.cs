/*
 * A grey background panel that places its children under its "content" child and pins its width to
 * 713 while keeping the base height.
 */
using UnityEngine;

public class ArmyInformationBackground : DynamicControl
{
    public ArmyInformationBackground() : base("Common/BackgroundGrey")
    {
    }

    protected override global::UnityEngine.Transform ContentTransform
    {
        get
        {
            return this.Instance.transform.Find("content");
        }
    }

    public override Point PreferableSize
    {
        get
        {
            Point size = base.PreferableSize;
            size.X = 713;
            return size;
        }
    }
}
