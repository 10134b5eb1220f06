/*
 * Base class for dialog parts: width is flexible, and a change in visibility makes the parent
 * panel, if there is one, update. Setting the same visibility again does nothing.
 */
using UnityEngine;

public class DialogControl : DynamicControl
{
    protected DialogControl(string prefabName = null) : base(prefabName)
    {
        IsFlexibleWidth = true;
    }

    public override bool Visible
    {
        set
        {
            if (base.Visible == value)
            {
                return;
            }

            base.Visible = value;

            DynamicPanel parentPanel = ParentPanel;

            if (parentPanel != null)
            {
                parentPanel.Update();
            }
        }
    }
}
