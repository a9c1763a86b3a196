using UnityEngine;
using System.Collections;

/// <summary>
/// Warning screen. Next vibrates when the vibration option is on and then loads the menu, and
/// Escape quits the app.
/// </summary>
public class WarningScene : MonoBehaviour {

	AudioClip Clip;

	IEnumerator Start()
	{
		yield return null;

		float _time = Time.time;

		// Waits until Fire1 is held or 20 seconds pass, timed from one frame after start.
		while(!Input.GetButton("Fire1"))
		{
			yield return null;

			if(20f <= (Time.time - _time))
				break;
		}
	}

	public void OnNext()
	{
		OnVibration();
		
		Application.LoadLevel("menu");
	}

	public void OnVibration()
	{
		if(!Option.Instance.Vibration)
			return;
		else
			DeviceVibrate.Play();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
