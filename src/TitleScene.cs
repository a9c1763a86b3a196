/*
 * Stores the LiteMode flag as 1 or 0, loads the options and starts the title music, then loads the
 * warning scene after two seconds.
 */
using UnityEngine;
using System.Collections;

public class TitleScene : MonoBehaviour
{
	public bool LiteMode = false;

	IEnumerator Start()
	{
		if (LiteMode)
		{
			PlayerPrefs.SetInt("LiteMode", 1);
		}else{
			PlayerPrefs.SetInt("LiteMode", 0);
		}

		Option.Instance.Load();

		DeviceSound.Instance.source_bgm.clip = Resources.Load("M_SS_ Tr01 Good Choice") as AudioClip;
		DeviceSound.Instance.source_bgm.Play();
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel("warning");
	}
}
