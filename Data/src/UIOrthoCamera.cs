/*
 * Forces the attached camera to orthographic once at start, then every frame sizes it to half its
 * viewport's pixel height, scaled by the transform's vertical world scale.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Orthographic Camera")]
[ExecuteInEditMode]
public class UIOrthoCamera : MonoBehaviour {
    private Camera mCam;
    private Transform mTrans;

    void Start() {
        mCam = GetComponent<Camera>();
        mTrans = transform;
        mCam.orthographic = true;
    }

    void Update() {
        float scale = mCam.rect.yMin*Screen.height;
        float scale2 = mCam.rect.yMax*Screen.height;
        // For example, a full-screen rect on a 720-pixel screen with scale 1 gives (720 - 0) * 0.5
        // = 360.
        float orthographicSize = (scale2 - scale)*0.5f*mTrans.lossyScale.y;
        if (!Mathf.Approximately(mCam.orthographicSize, orthographicSize)) {
            mCam.orthographicSize = orthographicSize;
        }
    }
}
