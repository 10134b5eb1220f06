/*
 * Placeholder control built from a given prefab name, with a fixed preferred width of 768, height
 * 0, and a bindable Vector3 position.
 */
using EZData;
using UnityEngine;

public class NoItemBlock : DynamicControl
{
    private readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

    public NoItemBlock(string prefab) : base(prefab)
    {
    }

    public override Point PreferableSize
    {
        get { return new Point(768, 0, 0); }
    }

    public Property<Vector3> PositionProperty
    {
        get { return _privatePositionProperty; }
    }

    public Vector3 Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }
}
