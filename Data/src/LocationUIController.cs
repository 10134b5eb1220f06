using UnityEngine;

/// <summary> Location UI root </summary>
public class LocationUIController : MonoBehaviour
{
    /// <summary> Parent Panel </summary>
    public static UIPanel Panel;

    /// <summary>
    /// Publishes the panel statically so location tags can convert positions into its space.
    /// </summary>
    void Awake()
    {
        Panel = GetComponent<UIPanel>();
    }
}
