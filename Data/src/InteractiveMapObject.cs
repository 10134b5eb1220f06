/*
 * Abstract base for map objects; subclasses implement hover feedback and click handling.
 */
using UnityEngine;

public abstract class InteractiveMapObject: MonoBehaviour
{
    public abstract void OnHover(bool hover);
    public abstract void OnClick();
}
