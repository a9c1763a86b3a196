/*
 * Toggles this object's visibility and plays a vibration when the option allows.
 */
using UnityEngine;

public class UIflag : MonoBehaviour {
	
	public bool flug;
	
	void Start() {
		// Forces visible at start, overriding any value set in the inspector.
		flug = true;
	}
	
	
	public void Flag() {
		flug = ! flug;
			gameObject.SetActive( flug );	
	}
	
	void OnVibration() {
		if( ! Option.Instance.Vibration ) {
			return;
		}
		DeviceVibrate.Play();
	}
}
