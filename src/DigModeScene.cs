/*
 * Dig mode buttons: each vibrates; practice and test set Diging.tutorial, then load dig; back
 * loads menu.
 */
using UnityEngine;

public class DigModeScene : MonoBehaviour {

	public void OnPractice()
	{
		DeviceVibrate.Play();

		Diging.tutorial = true;
		Application.LoadLevel("dig");
	}

	public void OnTest()
	{
		DeviceVibrate.Play();

		Diging.tutorial = false;
		Application.LoadLevel("dig");
	}

	public void OnBack()
	{
		DeviceVibrate.Play();

		Application.LoadLevel("menu");
	}
}
