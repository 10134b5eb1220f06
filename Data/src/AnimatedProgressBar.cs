using UnityEngine;

/// <summary>
/// Progress bar whose shown value runs toward the value last set instead of jumping to it.
/// Fill widgets such as NguiFillTextureFromSource read the shown value.
/// </summary>
public class AnimatedProgressBar : MonoBehaviour
{
    /// <summary>
    /// Share of the full bar that the shown value moves per second.
    /// </summary>
    public float Speed = 1f;

    private float _value;
    private float _target;

    public float value
    {
        get { return _value; }
        set { _target = Mathf.Clamp01(value); }
    }

    private void Update()
    {
        float step = Speed * Time.deltaTime;
        if (Mathf.Abs(_target - _value) <= step)
            _value = _target;
        else
            _value += _target > _value ? step : -step;
    }
}
