/*
 * A text block whose preferred height comes from measuring its "text" child widget plus
 * _textPadding. If prefab is null or empty, the constructor uses the default description prefab.
 * Subclasses choose their own prefab and padding.
 */
using EZData;
using UnityEngine;

public class MaintenanceDescription : DynamicControl {
	/// <summary>
	/// Extra height added to the measured text. It stays 0 unless a subclass sets it.
	/// </summary>
	protected int _textPadding;
	private readonly Property<string> _privateTextProperty = new Property<string>();

	#region Constructors

	public MaintenanceDescription(string text, string prefab = null)
		: base(!string.IsNullOrEmpty(prefab) ? prefab : "Maintenance/Description") {
		Text = text;
	}

	#endregion

	#region Properties

	public Property<string> TextProperty {
		get { return _privateTextProperty; }
	}

	public string Text {
		get { return TextProperty.GetValue(); }
		set { TextProperty.SetValue(value); }
	}

	#endregion

	public override Point PreferableSize {
		get {
			var text = Instance.transform.Find("text");
			var bounds = NGUIMath.CalculateRelativeWidgetBounds(text);
			
			// The height is rounded, then raised to an even value. For example, 33.6 + 47 = 80.6
			// rounds to 81 and becomes 82, while 80.4 stays 80. Width is always reported as 0.
			var heigth = Mathf.RoundToInt(bounds.size.y + _textPadding);
			if (heigth % 2 == 1) {
				heigth++;
			}
			return new Point(0, heigth);
		}
	}
}
