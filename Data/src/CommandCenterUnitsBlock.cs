/*
 * Shows a captioned group of army units as rows of unit icons, with the total count bound for
 * display. Callers pass a list through SetUnits. The list is drawn at once if the control exists,
 * or later from CreateControls. The EZData properties carry the caption, the count texts and the
 * content offset to the view. PreferableSize grows with the drawn rows.
 */
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class CommandCenterUnitsBlock : DynamicControl
{
	private List<ArmyBaseBlock.UnitData> _units;
	private readonly bool _showDetails;
	private readonly bool _isMyUnit;
	private readonly bool _isDismissal;
	/// <summary>
	/// Values bound to the view. Each public pair below exposes one of them as a property object
	/// and as a plain value.
	/// </summary>
	private readonly EZData.Property<string> _privateCaptionProperty = new EZData.Property<string>();
	private readonly EZData.Property<string> _privateUnitCountStringProperty = new EZData.Property<string>();
	private readonly EZData.Property<int> _privateUnitCountProperty = new EZData.Property<int>();
	private readonly EZData.Property<Vector3> _privateContentPositionProperty = new EZData.Property<Vector3>();

	public CommandCenterUnitsBlock(string caption, bool showDetails = false, bool isMyUnit = false, bool isDismissal = false) : base("BuildingsPanel/CommandCenter/Units/Units")
	{
		Caption = caption;
		_showDetails = showDetails;
		_isMyUnit = isMyUnit;
		_isDismissal = isDismissal;
	}

	public EZData.Property<string> CaptionProperty
	{
		get
		{
			return _privateCaptionProperty;
		}
	}

	public string Caption
	{
		get
		{
			return CaptionProperty.GetValue();
		}
		set
		{
			CaptionProperty.SetValue(value);
		}
	}

	public EZData.Property<string> UnitCountStringProperty
	{
		get
		{
			return _privateUnitCountStringProperty;
		}
	}

	public string UnitCountString
	{
		get
		{
			return UnitCountStringProperty.GetValue();
		}
		set
		{
			UnitCountStringProperty.SetValue(value);
		}
	}

	public EZData.Property<int> UnitCountProperty
	{
		get
		{
			return _privateUnitCountProperty;
		}
	}

	public int UnitCount
	{
		get
		{
			return UnitCountProperty.GetValue();
		}
		set
		{
			UnitCountProperty.SetValue(value);
		}
	}

	public EZData.Property<Vector3> ContentPositionProperty
	{
		get
		{
			return _privateContentPositionProperty;
		}
	}

	public Vector3 ContentPosition
	{
		get
		{
			return ContentPositionProperty.GetValue();
		}
		set
		{
			ContentPositionProperty.SetValue(value);
		}
	}
	protected override Transform ContentTransform
	{
		get
		{
			return Instance.transform.Find("units/content");
		}
	}

	public override Point PreferableSize
	{
		get
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(ContentTransform);
			// The width is fixed at 740. The height is 146 plus the rendered unit rows, or just
			// 146 when there are no units.
			return new Point(740, Mathf.RoundToInt((UnitCount != 0 ? bounds.size.y : 0) + 146));
		}
	}

	public void SetUnits(List<ArmyBaseBlock.UnitData> units)
	{
		_units = units;
		// Before creation the list is only stored. CreateControls draws it later.
		if(!IsCreated) {
			return;
		}
		UpdateUnits();
	}

	private void UpdateUnits()
	{
		if(null == _units) {
			return;
		}
		// Layout is locked while the children are replaced and unlocked at the end.
		LockUpdate(true);
		CleanChilds();
		int unitCount = 0;
		DynamicControl row = null;
		foreach(var unit in _units) {
			// A new row starts once the current one holds more than 3 ArmyUnit children, so rows
			// hold 4 units. For 5 units, unit 5 opens a second row after a 10-pixel gap.
			if(row == null || row.GetChildsCount<ArmyUnit>() > 3) {
				if(row != null) {
					AddChild(new SpacingControl(1, 10));
				}
				row = new HorizontalLayout(HorizontalAnchor.Center);
				AddChild(row);
			}
			// A spacer separates units inside a row. Units with a zero count add no icon but still
			// add to the total.
			if(row.ChildCount > 0) {
				row.AddChild(new SpacingControl(2, 1));
			}
			if(unit.Count > 0) {
				row.AddChild(new ArmyUnit(unit, showDetails: _showDetails, isMyUnit: _isMyUnit, isDismissal: _isDismissal));
			}
			unitCount += unit.Count;
		}
		UnitCount = unitCount;
		UnitCountString = Helper.FormatNumberWithSeparator(UnitCount);
		// The content sits lower when units are shown. With no units, a "no forces" text is added
		// instead.
		ContentPosition = new Vector3(0f, unitCount > 0 ? -111f : -55, 0f);
		if(unitCount == 0) {
			AddChild(new SimpleTextBlock(Language.CommandCenter_Dialog.NoForces, 20));
		}
		LockUpdate(false);
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		UpdateUnits();
	}
}
