/*
 * Forwards scroll and drag input to a TabsUIListBox. If no target is assigned, one is looked up
 * among the parents on first use. If none is found, the input is ignored.
 */
using UnityEngine;

public class TabsUIDragListBox : MonoBehaviour
{
    public TabsUIListBox Target;
    bool _initialized;

    void Init()
    {
        if (Target == null)
            Target = GetComponentInParent<TabsUIListBox>();
        _initialized = true;
    }

    public void OnScroll(float delta)
    {
        if (_initialized == false)
            Init();

        if (Target == null)
            return;

        Target.OnScroll(delta);
    }

    public void OnDrag(Vector2 delta)
    {
        if (_initialized == false)
            Init();

        if (Target == null)
            return;

        Target.OnDrag(delta);
    }
}
