using UnityEngine;

/// <summary>
/// Practice summary for both modes: the drive sends its cone count, the dig its four foul counts
/// in digMap.Foul's order (shake, exit, soil, overload).
/// </summary>
public class UITutorialResult : MonoBehaviour {

	// Mode scene that OnEnd goes back to, set by the scene.
	public string scene;
	public UILabel label;

	public void OnOpen(int collision)
	{
		label.text = "콘 충돌: " + collision + "회";
	}

	// Practice finished.
	public void DigOnOpen(int[] foul)
	{
		ShowFoul(foul);
	}

	// Practice ended early.
	public void DigTutorial(int[] foul)
	{
		ShowFoul(foul);
	}

	void ShowFoul(int[] foul)
	{
		label.text = "레버 흔들림: " + foul[0] + "회\n"
			+ "작업영역 이탈: " + foul[1] + "회\n"
			+ "흙 낙하: " + foul[2] + "회\n"
			+ "과부하: " + foul[3] + "회";
	}

	public void OnEnd()
	{
		DeviceVibrate.Play();

		DeviceSound.Instance.source_bgm.Stop();

		// LoadLevel takes effect later, so the menu BGM restart below still runs.
		Application.LoadLevel(scene);

		DeviceSound.Instance.source_bgm.clip = Resources.Load("M_SS_ Tr01 Good Choice") as AudioClip;
		DeviceSound.Instance.source_bgm.Play();
	}
}
