using UnityEngine;

public class UIDriveResult : MonoBehaviour {

	public GameObject success;
	public GameObject fail;

	public AudioClip sound_success;
	public AudioClip sound_fail;

	public AudioSource audio_;
	public UILabel label;

	private bool opened = false;

	void OnEnable()
	{
		// The pause is a toggle, so enable and disable must stay paired.
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;

		Time.timeScale = 0;
	}

	void OnDisable()
	{
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;

		Time.timeScale = 1;
	}

	public void OnOpen(bool success_)
	{
		// DriveMap may send a fail twice in a row; only the first is shown, so the sounds do not
		// play twice.
		if(opened)	return;
		opened = true;

		DeviceSound.Instance.AudioPause();

		success.SetActive(success_);
		fail.SetActive(!success_);

		if(success_)
		{
			NGUITools.PlaySound(sound_success, DeviceSound.Instance.Effect);
			GuideSound("DriveTest/success",true);
			label.text = "[0000ff]합격[-]";
		}
		else
		{
			NGUITools.PlaySound(sound_fail, DeviceSound.Instance.Effect);
			GuideSound("DriveTest/fail",true);
			label.text = "[ff0000]불합격[-]";
		}
	}

	public void OnEnd()
	{
		DeviceVibrate.Play();

		DeviceSound.Instance.source_bgm.Stop();

		// LoadLevel takes effect later, so the menu BGM restart below still runs.
		Application.LoadLevel("drive_mode");

		DeviceSound.Instance.source_bgm.clip = Resources.Load("M_SS_ Tr01 Good Choice") as AudioClip;
		DeviceSound.Instance.source_bgm.Play();
	}

	public void OnReset()
	{
		DeviceVibrate.Play();

		Application.LoadLevel("drive");
	}

	/// <summary>
	/// Skips loading the clip while guidance audio is already playing.
	/// </summary>
	void GuideSound(string str, bool on)
	{
		if(on)
		{
			if(!audio_.isPlaying)
			{
				audio_.clip = Resources.Load(str) as AudioClip;
				audio_.Play();
			}on = false;
		}
	}
}
