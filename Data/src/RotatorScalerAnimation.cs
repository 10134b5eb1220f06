/*
 * Spins the object by RotationSpeed degrees per second on each axis on top of DefaultRotation. It
 * also pulses its uniform scale between MinScale and MaxScale along a cosine wave lasting
 * ScalePeriod seconds.
 */
using UnityEngine;

public class RotatorScalerAnimation : MonoBehaviour {
	public Vector3 DefaultRotation = Vector3.zero;
	public Vector3 RotationSpeed = Vector3.zero;
	public float ScalePeriod;
	public float MaxScale;
	public float MinScale;

	private Vector3 _currentRotation = Vector3.zero;
	private float _scaleTime;
	private float _scaleDelta;
	private float _defscale;

	void OnEnable()
	{
		_scaleDelta = (MaxScale - MinScale) * 0.5f;
		// This is the midpoint, so the cosine term swings the scale between MinScale
		// and MaxScale. For example, with Min 1 and Max 1.5 the scale runs from 1 to 1.5.
		_defscale = MinScale + _scaleDelta;
		
		_scaleTime = 0;
		_currentRotation = Vector3.zero;
		// Starting at MaxScale matches the cosine at time 0, so the first Update doesn't jump.
		transform.localScale = Vector3.one * MaxScale;
		transform.localRotation = Quaternion.Euler(DefaultRotation);
	}

	void Update()
	{
		_currentRotation += RotationSpeed * Time.deltaTime;
		// Each axis is wrapped back toward -180 to 180 once per frame, so the accumulated angle
		// stays small.
		if (_currentRotation.x > 180f)
			_currentRotation.x -= 360f;
		else if (_currentRotation.x < -180f)
			_currentRotation.x += 360f;
		if (_currentRotation.y > 180f)
			_currentRotation.y -= 360f;
		else if (_currentRotation.y < -180f)
			_currentRotation.y += 360f;
		if (_currentRotation.z > 180f)
			_currentRotation.z -= 360f;
		else if (_currentRotation.z < -180f)
			_currentRotation.z += 360f;
		_scaleTime += Time.deltaTime;
		// Subtracting the period instead of zeroing keeps the leftover time, so the wave stays in
		// phase.
		if (_scaleTime > ScalePeriod)
		{
			_scaleTime -= ScalePeriod;
		}
		
		transform.localRotation = Quaternion.Euler(_currentRotation + DefaultRotation);

		transform.localScale = Vector3.one * (_defscale + Mathf.Cos((_scaleTime / ScalePeriod) * 2*Mathf.PI) * (_scaleDelta));
	}
}
