/*
 * When the tutorial finishes, vibrates and loads the drive_mode scene.
 */
using UnityEngine;

public class DriveTutorialScene : MonoBehaviour {

	void OnFinish () {
		DeviceVibrate.Play();

		Application.LoadLevel("drive_mode");
	}
}
