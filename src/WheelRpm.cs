/*
 * Spins the wheel mesh to match its collider's speed.
 */
using UnityEngine;

public class WheelRpm : MonoBehaviour {
	public WheelCollider wheel;
	
	void Update () {
		// Multiplying by 6 converts revolutions per minute to degrees per second (360/60).
		transform.Rotate( wheel.rpm * 6 * Time.deltaTime , 0 , 0 );
	}
}
