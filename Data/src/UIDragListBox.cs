/*
 * Forwards scroll and drag input to a UIListBox: the assigned Target, or else the nearest one
 * among the parents. The lookup happens once, on the first input, and input is ignored when no
 * list is found.
 */
using UnityEngine;

public class UIDragListBox : MonoBehaviour
{
    private bool _initialized;
    public UIListBox Target;

    private void Init()
    {
        if (Target == null)
        {
            Target = GetComponentInParent<UIListBox>();
        }
        _initialized = true;
    }

    public void OnScroll(float delta)
    {
        if (!_initialized) Init();
        if (Target == null) return;
        Target.OnScroll(delta);
    }

    public void OnDrag(Vector2 delta)
    {
        if (!_initialized) Init();
        if (Target == null) return;
        Target.OnDrag(delta);
    }
}
