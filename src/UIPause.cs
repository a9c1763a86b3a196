/*
 * Pauses the game while this object is active by zeroing the time scale and flipping the sound
 * pause flag. Its buttons reload a scene.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
	public string scene;

	void OnEnable() {
		// A toggle rather than an assignment, so each enable/disable pair returns the flag to its
		// prior value.
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;
		Time.timeScale = 0.0f;
	}

	void OnDisable() {
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;
		Time.timeScale = 1.0f;
	}

	public void OnReset() {
		DeviceVibrate.Play();
		Application.LoadLevel(scene);
	}
	
	public void OnMenu() {
		DeviceVibrate.Play();
		Application.LoadLevel("menu");
	}
}
