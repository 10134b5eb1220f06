/*
 * Turns a click on a label into a command call. It finds the label element under the current
 * touch, splits that element's text at its first '=' into a url and an argument, and passes both
 * to the bound command.
 */
using System;
using UnityEngine;

public class UILabelElementClick : NguiCommandBinding
{
	// private fields
	private UILabelEx _label;
	
	// public methods
	
	public UILabelElementClick()
	{
	}
	
    public override void Start()
    {
		this._label = base.GetComponent<UILabelEx>();
        base.Start();
    }
	
	
	// private methods
	
	private void OnClick()
    {
		// Nothing is invoked until a command is bound and Start has found a UILabelEx on this
		// object.
		if (this._command == null || !this._label) {
			return;
		}
		
		// calculate position of element clicked using camera
		
		UICamera.MouseOrTouch lastTouch = UICamera.GetTouch(UICamera.currentTouchID);
		
		if (lastTouch == null) {
			return;
		}
		
		// Converts the touch's screen position to world space, which is the form
		// GetElementAtPosition is given here.
		Vector3 worldPosition = UICamera.currentCamera.ScreenToWorldPoint((Vector3) lastTouch.pos);
		
		string text = this._label.GetElementAtPosition(worldPosition);
		
		if (String.IsNullOrEmpty(text)) {
			return;
		}
		
		int equalsLocation = text.IndexOf('=');
		
		// For "page=7" this gives url "page" and arg "7". For "page" with no '=', arg is empty.
		// Only the first '=' splits, so "a=b=c" gives arg "b=c".
		string url = equalsLocation != -1 ? text.Substring(0, equalsLocation) : text;
		string arg = equalsLocation != -1 ? text.Substring(equalsLocation + 1) : String.Empty;
		
		this._command.DynamicInvoke(new object[] { url, arg });
		
		return;
	}
}
