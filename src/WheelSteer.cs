/*
 * Copies the collider's steer angle onto the wheel mesh.
 */
using UnityEngine;

public class WheelSteer : MonoBehaviour {
	public WheelCollider wheel;
	
	void Update () {
		// Replaces the whole local rotation each frame, so any other rotation on this transform is
		// lost.
		transform.localRotation = Quaternion.Euler( 0 , wheel.steerAngle , 0 );
	}
}
