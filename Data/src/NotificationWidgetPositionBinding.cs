/*
 * Moves the widget to y = 270 when the bound flag is true, and to y = 100 otherwise.
 */
using UnityEngine;


[System.Serializable]
public class NotificationWidgetPositionBinding : NguiBooleanBinding
{

    protected override void ApplyNewValue(bool newValue)
    {              
        gameObject.transform.localPosition = new Vector3(0, newValue ? 270f : 100f, 0);
    }

}
