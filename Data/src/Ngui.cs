/*
 * On Awake, publishes itself as Instance, creates the static gui object, binds the root View to
 * it, and then caches the Camera of the object tagged NGUICamera when one is found.
 */
using UnityEngine;
/// <summary>
/// Don't fucking change order of initialization!
/// </summary>
public class Ngui : MonoBehaviour
{

    #region Properties

    public NguiRootContext View;

    public static Ngui Instance { get; private set; }

    public static Ui gui { get; protected set; }

    public static Camera Camera { get; private set; }

    #endregion

    protected void Awake()
    {
        Instance = this;

        // CreateUi must come before SetContext, or View would be bound to a null or earlier gui.
        CreateUi();
        View.SetContext(gui);

        GameObject cameraGo = GameObject.FindGameObjectWithTag("NGUICamera");
        if (cameraGo)
        {
            Camera = cameraGo.GetComponent<Camera>();
        }
            
    }

    protected void CreateUi()
    {
        gui = new Ui();

    }

}
