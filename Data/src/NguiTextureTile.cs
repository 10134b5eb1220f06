/*
 * Tiles a UITexture's main texture across its widget by setting the UV size to widget size over
 * texture size. This is recomputed only when the widget size changes. Start leaves _texture null
 * when there is no texture, which turns Update into a no-op.
 */
using UnityEngine;


[ExecuteInEditMode]
public class NguiTextureTile : MonoBehaviour {

	private UITexture _texture;
	private int _width;
	private int _height;
	private int _lastWidth;
	private int _lastHeight;

    public bool InvertWidth;
	public bool InvertHeight;
    public bool UpdateWidth = true;
    public bool UpdateHeight = true;
   

	void Start () {
		_texture = GetComponent<UITexture> ();
		if (!_texture) return;
		if (!_texture.mainTexture) {
			_texture = null;
			return;
		}
		_width = _texture.mainTexture.width;
		_height = _texture.mainTexture.height;
	}
	
	void Update () {
		if (!_texture) return;
		// The last sizes start at 0, so the first frame with a non-zero widget applies.
		if (_lastWidth == _texture.width && _lastHeight == _texture.height) return;

		_lastWidth = _texture.width;
		_lastHeight = _texture.height;

		Rect uv = _texture.uvRect;
		if (UpdateWidth)
		    uv.width = _lastWidth / (float)_width;
		if (UpdateHeight)
		    uv.height = _lastHeight / (float)_height;

	    // Negating mirrors that axis; it is limited to recomputed axes, because an untouched axis
	    // would otherwise flip again on each size change.
	    if (UpdateWidth && InvertWidth)
	        uv.width *= -1;
	    if (UpdateHeight && InvertHeight)
	        uv.height *= -1;

		_texture.uvRect = uv;
	}
}
