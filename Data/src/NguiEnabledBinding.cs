using System;
using EZData;
using UnityEngine;

/// <summary>
/// Вешается просто на пустой контейнер (NGUI).
/// </summary>
public class NguiEnabledBinding : NguiBooleanBinding
{
    public bool repositionOnStart;

    /// <summary>
    /// When the flag is set, the local position is reset to zero before the binding starts.
    /// </summary>
    public override void Start()
    {
        if (repositionOnStart)  // barracks aligning fix
        {
            gameObject.transform.localPosition = Vector3.zero;
        }
        base.Start();
    }

    protected override void ApplyNewValue(Boolean newValue)
    {
        // The active state is changed only when the value differs.
        if (gameObject.activeSelf != newValue)
        {
            gameObject.SetActive(newValue);
        }
    }


}
