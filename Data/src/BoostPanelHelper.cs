/*
 * Unity behaviour whose one method opens the boost panel through PanelManager.
 */
using UnityEngine;

public class BoostPanelHelper : MonoBehaviour
{
    public void OpenBoostPanel()
    {
        PanelManager.OpenBoostPanel();
    }
}
