/*
 * When the tutorial finishes, vibrates and loads the dig_mode scene.
 */
using UnityEngine;

public class DigTutorialScene : MonoBehaviour {
	
	void OnFinish () {
		DeviceVibrate.Play();

		Application.LoadLevel("dig_mode");
	}
}
