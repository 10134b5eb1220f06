using UnityEngine;

/// <summary>
/// Offsets this object from the camera position relative to the map's left and top edges, scaled by
/// Scale to give the background a slower or faster parallax.
/// </summary>
public class ParallaxController_v2 : MonoBehaviour
{
    public float Scale;

    private CityView_v2 _cityView;
    
    // Use this for initialization
	void Start ()
	{
        _cityView = FindObjectOfType<CityView_v2>();
	}
	
	// Update is called once per frame
	void Update ()
	{
        Vector3 camPos = _cityView.CurrentCameraPosition;

        gameObject.transform.position = new Vector3((camPos.x - _cityView.GetLeftPosition()) * Scale, (camPos.y - _cityView.GetTopPosition()) * Scale, 0);
	}
}
