/*
 * Shows the dig test result popup. While it is enabled, game time and DeviceSound are paused.
 * OnOpen stops the engine loop, plays the success or fail sounds and writes the reason text from
 * the map's mistake count or failure index. OnEnd returns to dig mode with the title music, and
 * OnReset reloads the dig scene.
 */
using UnityEngine;

public class UIDigResult : MonoBehaviour {

	public GameObject success;
	public GameObject fail;
	public UIKeyBinding keybinding;

	public AudioClip sound_success;
	public AudioClip sound_fail;

	public AudioSource diesel;
	public AudioSource audio_;
	public UILabel label;

	public digMap map;

	private bool result;
	void OnEnable()
	{
		// The pause flag is toggled rather than set, so OnEnable and OnDisable must stay paired to
		// restore the pause state.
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
		diesel.loop = false;
		diesel.Stop();
		result = success_;

		DeviceSound.Instance.AudioPause();

		if(result)
		{
			success.SetActive(true);
			fail.SetActive(false);
			NGUITools.PlaySound(sound_success, DeviceSound.Instance.Effect);
			GuideSound("DriveTest/success",true);
			// Zero mistakes shows Perfect; otherwise the label shows the number of deductions, for
			// example 2.
			if(map.mistake < 1)
			{
				label.text = "[0000ff]Perfect!![-]";
			}
			else
			{
				label.text = "[ff0000]감점요인: [-]"+map.mistake + "[ff0000]번[-]";
			}
		}
		else
		{
			success.SetActive(false);
			fail.SetActive(true);
			NGUITools.PlaySound(sound_fail, DeviceSound.Instance.Effect);

			GuideSound("DriveTest/fail",true);

			// More than four mistakes reports excessive deductions instead of the specific failure
			// reason.
			if(map.mistake > 4)
			{
				label.text = "[ff0000]감점과다[-]";
			}
			else
			{
				TestResultIndex(map.test_result_index);
			}
		}

		keybinding.enabled = false;
	}
	void TestResultIndex(int index)
	{
		// An index with no matching case leaves the label text unchanged.
		switch(index)
		{
		case 2:
			label.text = "시험 시간이 종료되었습니다.";
			break;
		case 7:
			label.text = "굴삭작업 영역이 아닙니다.";
			break;
		case 8:
			label.text = "엔진이 과부하되었습니다.";
			break;
		case 11:
			label.text = "굴삭구간 라인을 침범하였습니다.";
			break;
		case 12:
			label.text = "작업영역을 이탈하였습니다.";
			break;
		case 16:
			label.text = "흙량이 부족합니다..";
			break;
		case 17:
			label.text = "흙량이 부족합니다..";
			break;
		case 20:
			label.text = "버킷의 높이가 폴대보다 낮습니다.";
			break;
		case 21:
			label.text = "버킷의 높이가 폴대보다 높습니다.";
			break;
		}
	}
	
	public void OnEnd()
	{
		DeviceVibrate.Play();

		DeviceSound.Instance.source_bgm.Stop();
		
		Application.LoadLevel("dig_mode");

		DeviceSound.Instance.source_bgm.clip = Resources.Load("M_SS_ Tr01 Good Choice") as AudioClip;
		DeviceSound.Instance.source_bgm.Play();
	}

	public void OnReset()
	{
		DeviceVibrate.Play();

		DeviceSound.Instance.source_bgm.Stop();
		
		Application.LoadLevel("dig");
	}

	void GuideSound(string str, bool on)
	{
		if(on)
		{
			// A guide clip that is already playing is not interrupted, so the new clip is skipped.
			if(!audio_.isPlaying)
			{
				audio_.clip = Resources.Load(str) as AudioClip;
				audio_.Play();
			}on = false;
		}
	}
}
