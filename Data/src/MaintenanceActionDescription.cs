/*
 * Description block using the action prefab, with 47 units of text padding.
 */
using UnityEngine;

public class MaintenanceActionDescription : MaintenanceDescription {
	#region Constructors

	public MaintenanceActionDescription(string text)
		: base(text, "Maintenance/ActionDescription") {
		_textPadding = 47;
	}

	#endregion
}
