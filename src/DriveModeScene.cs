using UnityEngine;

public class DriveModeScene : MonoBehaviour {

	public void OnPractice()
	{
		DeviceVibrate.Play();

		Driving.tutorial = true;
		Driving.start_at_end = false;
		Application.LoadLevel("drive");
	}

	/// <summary>
	/// Practises the reverse leg alone, starting at the end of the course.
	/// </summary>
	public void OnBackPractice()
	{
		DeviceVibrate.Play();

		Driving.tutorial = true;
		Driving.start_at_end = true;
		Application.LoadLevel("drive");
	}

	public void OnTest()
	{
		DeviceVibrate.Play();

		Driving.tutorial = false;
		Driving.start_at_end = false;
		Application.LoadLevel("drive");
	}

	public void OnBack()
	{
		DeviceVibrate.Play();

		Application.LoadLevel("menu");
	}
}
