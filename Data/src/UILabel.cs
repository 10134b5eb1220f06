/*
 * Label that clears the NGUIText encodingVikings flag before each base text update.
 */
using UnityEngine;
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/NGUI Label")]
public class UILabel : UILabelBase {
	public override void UpdateNGUIText(bool request = true) {
		NGUIText.encodingVikings = false;
		base.UpdateNGUIText(request);
	}
}
