/*
 * Holds the current GUI location, which the base Start resets to City, and lets subclasses switch
 * it. The mobile variant overrides Start to skip that reset, and ChangeLocation stores the new
 * location before firing LocationChanged so listeners read the updated value. InitNGui yields on
 * the Ngui.gui.Init coroutine and finishes when that coroutine does.
 */
using UnityEngine;
using System.Collections;

public abstract class GuiManager : MonoBehaviour
{
    protected GUILocationType _GUILocation = GUILocationType.City;
    public System.Action LocationChanged;

    public GUILocationType CurrentLocation { get { return _GUILocation; } }

    public GUILocationType GuiLocation
    {
        get { return _GUILocation; }
        set { _GUILocation = value; }
    }

    public IEnumerator InitNGui(){
        Coroutine routine = StartCoroutine(Ngui.gui.Init());
        yield return routine;
    }

    protected virtual void Start()
    {
        GuiLocation = GUILocationType.City;
    }

    public abstract void ChangeLocation(GUILocationType location);
}

public class GuiManagerMobile : GuiManager
{
    protected override void Start() {
    }

    public override void ChangeLocation(GUILocationType location)
    {
        GuiLocation = location;
        FireLocationChanged();
    }

    private void FireLocationChanged()
    {
        if (LocationChanged != null) {
            LocationChanged();
        }
    }
}
