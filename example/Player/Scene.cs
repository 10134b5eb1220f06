// The engine's part: builds the objects that the first scene would hold. Engine scenes are not written;
// this holds no more than the objects the code finds in it (cameras, map input, the offers' scene) and the
// root object with its components, and the frame loop runs the rest.
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// The scene's objects: the map camera (CameraHelper on a rig, its target camera tagged
    /// "MainCamera" under it), the map input, the GUI camera (tag "NGUICamera", found by Ngui's
    /// Awake), the offers' scene that the common panel finds by name, then the root object: the
    /// Parameters set to the given server, then Core, whose Awake finds or adds what it needs beside
    /// it and whose Start runs the client's start.
    /// </summary>
    public static GameObject Build(string ip, int port)
    {
        var rig = new GameObject("CameraRig");
        var mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.transform.parent = rig.transform;
        rig.AddComponent<CameraHelper>().TargetCamera = mainCamera.AddComponent<Camera>();
        rig.AddComponent<InputController_v2>();

        var guiCamera = new GameObject("GuiCamera");
        guiCamera.tag = "NGUICamera";
        guiCamera.AddComponent<Camera>();
        guiCamera.AddComponent<UIOrthoCamera>();
        guiCamera.AddComponent<UICamera>();

        var fishka = new GameObject("FishkaScene");
        foreach (var name in new[] { "TriggerOffer", "SpecialOffer", "PackageOffer" })
        {
            new GameObject(name).transform.parent = fishka.transform;
        }
        var chest = new GameObject("Chest");
        chest.transform.parent = fishka.transform;
        chest.AddComponent<Animator>();

        var root = new GameObject("Core");
        var parameters = root.AddComponent<Parameters>();
        parameters.Ip = ip;
        parameters.Port = port;
        root.AddComponent<Core>();
        // The main screen's objects that the code finds through the GUI root's bindings (the tutorial's
        // overlay, the left panel's quest button), under the GUI root that Core's Awake made; their view
        // is this folder's MainGui.prefab.json, copied to the output as Resources/Scene/MainGui.
        var gui = Object.Instantiate(Resources.Load<GameObject>("Scene/MainGui"));
        gui.transform.parent = Ngui.Instance.transform;
        return root;
    }
}
