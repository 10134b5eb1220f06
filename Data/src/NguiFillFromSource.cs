using UnityEngine;

[ExecuteInEditMode]
public class NguiFillFromSource : MonoBehaviour
{
    private UISprite _target;
    public UISprite Source;
    // Use this for initialization
    void Start()
    {
        _target = GetComponent<UISprite>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_target == null || Source == null)  return;
        // The comparison uses only the fill amount (z). If z matches, other differences in the
        // region are not copied.
        if (Mathf.Approximately(_target.drawRegion.z, Source.drawRegion.z)) return;

        _target.drawRegion = Source.drawRegion;
    }
}
