/*
 * Moves this object to the center of a skinned mesh's bounds, expressed in its parent's space with
 * z flattened to 0. It updates every 35–55 ms while the mesh is visible. Scale is reset from the
 * bounds after Init and after each disable.
 */
using System;
using UnityEngine;

public class ShadowHelper : MonoBehaviour {
	private const float UpdateTime = 0.035f;
	public SkinnedMeshRenderer _targetRenderer;
	private float _updateTime;
	private bool _updateScale = false;
	private Matrix4x4 _transformMatrix = Matrix4x4.identity;

	public void Init(SkinnedMeshRenderer target) {
		_targetRenderer = target;
		// The parent matrix is captured once here. Later movement of the parent is not reflected.
		_transformMatrix = transform.parent.worldToLocalMatrix;
		_updateScale = true;
	}

	private void OnDisable() {
		_updateScale = true;
	}

	private void Update() { 
		if( _targetRenderer == null || _updateTime > Time.time || !_targetRenderer.isVisible ) {
			return;
		}
		
		Bounds b = _targetRenderer.bounds;
		Vector3 center = _transformMatrix.MultiplyPoint3x4(b.center);
		center.z = 0;
		transform.localPosition = center;
		if (_updateScale) {
			// Extents are half the bounds size, so the scale comes out at 1.5 times the size.
			transform.localScale = b.extents * 3;
			_updateScale = false;
		}
		// The random 0–0.02 s added to each delay stops instances from updating in the same
		// frames.
		_updateTime = Time.time + UpdateTime + UnityEngine.Random.value * 0.02f;
	}
}
