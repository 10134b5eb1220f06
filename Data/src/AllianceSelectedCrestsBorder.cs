/*
 * Provides a fixed-size control, 532 by 303, loaded from its prefab. Its only state is a Vector3
 * Position held in an EZData property. CreateControls sets Position once to a constant vector, and
 * nothing in this class changes it afterwards.
 */
using EZData;

using UnityEngine;

public class AllianceSelectedCrestsBorder : DynamicControl

{
    #region Constructors
    public AllianceSelectedCrestsBorder()
        : base("AlliancePanel/AllianceSelectedCrestsBorder") { }
    #endregion Constructors

    #region Properties & Variables
    public Property<Vector3> PositionProperty
    {
        get { return _privatePositionProperty; }
    }
    readonly Property<Vector3> _privatePositionProperty = new Property<Vector3>();

    /// <summary>
    /// Позиция
    /// </summary>
    public Vector3 Position
    {
        get { return PositionProperty.GetValue(); }
        set { PositionProperty.SetValue(value); }
    }
    public override Point PreferableSize
    {
        get { return new Point(532, 303); }
    }
    #endregion Properties & Variables

    #region Methods
    #endregion Methods

    #region MonoBehaviour Methods
    protected override void CreateControls()
    {
        base.CreateControls();
        // Position is assigned after base.CreateControls has run; outside code can still overwrite
        // it through the public setter.
        Position = new Vector3(-266, -284, 0);
    }
    #endregion MonoBehaviour Methods

    #region EventHandlers
    #endregion EventHandlers

    #region Nested Types
    #endregion Nested Types
}
