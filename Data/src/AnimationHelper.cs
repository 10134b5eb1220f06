using UnityEngine;

/// <summary>
/// Keeps a building's animation running only while it is allowed: AllowSampling off (e.g. while
/// the map is scrolled) freezes every such animation, and a helper made with onlyWhenVisible also
/// freezes its animation while none of its renderers is on screen. The state is checked
/// framesPerSecond times a second.
/// </summary>
public class AnimationHelper : MonoBehaviour
{
    public static bool AllowSampling = true;

    private Animation _animation;
    private SkinnedMeshRenderer[] _renderers;
    private float _interval;
    private bool _onlyWhenVisible;
    private float _nextCheck;

    public void Init(Animation animation, SkinnedMeshRenderer[] renderers, int framesPerSecond, bool onlyWhenVisible)
    {
        _animation = animation;
        _renderers = renderers;
        _interval = 1f / framesPerSecond;
        _onlyWhenVisible = onlyWhenVisible;
    }

    private void Update()
    {
        if (_animation == null || Time.time < _nextCheck)
            return;

        _nextCheck = Time.time + _interval;
        _animation.enabled = AllowSampling && (!_onlyWhenVisible || IsAnyVisible());
    }

    private bool IsAnyVisible()
    {
        foreach (SkinnedMeshRenderer renderer in _renderers)
        {
            if (renderer.isVisible)
                return true;
        }
        return false;
    }
}
