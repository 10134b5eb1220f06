/*
 * Sizes a UITexture from the value of the nearest parent AnimatedProgressBar. The widget width and
 * the UV width grow together, so the texture is cropped rather than stretched.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NguiFillTextureFromSource : MonoBehaviour
{
    private UITexture _target;

    private AnimatedProgressBar _progress;

    public int BaseWidth = 0;
    public float BaseU = 0;
    /// <summary>
    /// Starting at -1 means a first value such as 0 still counts as a change.
    /// </summary>
    private float _lastValue = -1;
    


    // Use this for initialization
    void Start()
    {
        _progress = GetComponentInParent<AnimatedProgressBar>();
        _target = GetComponent<UITexture>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_target == null || _progress == null) return;
        // Outside the editor, a frame is skipped while the value is unchanged.
        if (!Application.isEditor && Mathf.Approximately(_lastValue, _progress.value)) return;

        
        _lastValue = _progress.value;
        _target.width = Mathf.RoundToInt(_lastValue * BaseWidth);
        Rect uvRect = _target.uvRect;
        // Example: value 0.5, BaseWidth 200 and BaseU 1 give width 100 and UV width 0.5.
        uvRect.width = _target.width * BaseU/BaseWidth;
        _target.uvRect = uvRect;
    }
}
