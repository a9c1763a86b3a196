/*
 * Serves as the pause panel: enabling it stops game time and flips DeviceSound's TimePause, and
 * disabling restores both. Guide toggles G and its switch sprite.
 */
using UnityEngine;

public class DriveOption : MonoBehaviour {

public UISprite check_Guide;

	private bool guide_on;
	public GameObject G;
		
	void OnEnable(){
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;
		Time.timeScale = 0;
	}
	
	void OnDisable(){
		DeviceSound.Instance.TimePause = !DeviceSound.Instance.TimePause;
		Time.timeScale = 1;
	}
	
	void Start(){
		guide_on = G.activeSelf;
	}
	

	public void Guide()
	{
		guide_on = !guide_on;
		SetSprite(check_Guide, guide_on);
		G.SetActive(guide_on);
	}
	
	private void SetSprite(UISprite sprite, bool on)
	{
		sprite.spriteName = (on) ? "popup_switch_bg_on" : "popup_switch_bg_off";
	}
}
