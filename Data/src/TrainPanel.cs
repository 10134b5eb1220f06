/*
 * A panel control that Open shows by setting Visible.
 */
using Data;
using EZData;
using UnityEngine;
using DictionaryInfo;
using Server;

public class TrainPanel : PanelControl
{
    protected override void Showed()
    {
        base.Showed();
    }

    public void Open()
    {
        Visible = true;
    }
}
