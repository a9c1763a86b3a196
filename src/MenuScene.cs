/*
 * Handles the main menu buttons. The first pick of drive or dig mode stores a PlayerPrefs flag and
 * opens that mode's tutorial, and later picks go straight to the mode. Escape or Quit exits the
 * app.
 */
using UnityEngine;
using System.Collections;

public class MenuScene : MonoBehaviour {

	public void OnDrive()
	{
		DeviceVibrate.Play();

		// Only whether the key exists is checked, so the tutorial opens on the first visit alone.
		if(!PlayerPrefs.HasKey("selected_menu_drive"))
		{
			PlayerPrefs.SetInt("selected_menu_drive", 1);
			Application.LoadLevel("drive_tutorial");
		}
		else
		{
			Application.LoadLevel("drive_mode");
		}
	}
	
	public void OnDig()
	{
		DeviceVibrate.Play();

		if(!PlayerPrefs.HasKey("selected_menu_dig"))
		{
			PlayerPrefs.SetInt("selected_menu_dig", 1);
			Application.LoadLevel("dig_tutorial");
		}
		else
		{
			Application.LoadLevel("dig_mode");
		}
	}
	
	public void OnVibration()
	{
		if(!Option.Instance.Vibration)
			return;
		else
			DeviceVibrate.Play();
	}

	public void HomePage()//운영업체 버튼!
	{
		Application.OpenURL("http://www.vendor-homepage.example");
	}

	public void Quit()
	{
		StartCoroutine(QuitStart());
	}

	IEnumerator QuitStart()
	{
		// Quit exits after a short delay; Escape in Update exits at once.
		yield return new WaitForSeconds(0.3f);
		
		Application.Quit();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
