/*
 * Rotates its transform every frame by speedRot times the frame time, around one axis or, for All
 * or any other value, around all three.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public RotationAxis axis;
	public float speedRot = 0.3f;
	public enum RotationAxis {
		All = 0,
		Y = 1,
		X = 2,
		Z = 3,
	}
	void Update() {
		// Transform.Rotate takes degrees, so speedRot is in degrees per second. For example, 0.3
		// turns 0.3° each second.
		float speedInRad = Time.deltaTime * speedRot;
		switch (axis) {
		case RotationAxis.All:
		default:
			transform.Rotate(new Vector3(speedInRad, speedInRad, speedInRad));
			break;
		case RotationAxis.X:
			transform.Rotate(new Vector3(speedInRad, 0, 0));	
			break;
		case RotationAxis.Y:
			transform.Rotate(new Vector3(0, speedInRad, 0));	
			break;
		case RotationAxis.Z:
			transform.Rotate(new Vector3(0, 0, speedInRad));	
			break;
		}
	}
}
