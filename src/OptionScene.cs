/*
 * Runs the options popup. It toggles vibration and master sound and keeps the music and effect
 * sliders, their channel switch sprites and DeviceSound in step. The master sound flag follows the
 * sliders: it turns off when both reach zero and on otherwise. While sound is on, Update pushes
 * the slider values to DeviceSound every frame, and while it is off, Update pins them at zero.
 * Load fills the sliders from DeviceSound's stored levels.
 */
using UnityEngine;

public class OptionScene : MonoBehaviour {
	
	public UISprite checkVibration;
	public UISprite checkSound;
	public UISprite bgmcheck;
	public UISprite effectcheck;

	public UIKeyBinding keybiding;
	public UISlider _slider;//배경음
	public UISlider _slider2;//음향효과

	void OnEnable()
	{
		SetSprite(checkVibration, Option.Instance.Vibration);
		SetSprite(checkSound, Option.Instance.Sound);

		// Key bindings are suspended while the popup is shown and restored when it is disabled.
		if(null != keybiding)
		{
			keybiding.enabled = false;
		}
	}

	void OnDisable()
	{
		if(null != keybiding)
		{
			keybiding.enabled = true;
		}
	}

	void Update ()
	{
		Debug.Log(Option.Instance.Vibration);

		// This runs every frame, so while sound is off any slider drag is undone on the next
		// frame.
		if(!Option.Instance.Sound)
		{
			_slider.value = 0;
			_slider2.value = 0;
			Option.Instance.Sound = false;
			
		}
		else if(Option.Instance.Sound)
		{
			DeviceSound.Instance.BGM = _slider.value;
			DeviceSound.Instance.Effect = _slider2.value;
		    
		}
		print(PlayerPrefs.GetInt("option_sound", 1));
	}

	public void OnVibration()
	{
		Option.Instance.Vibration = !Option.Instance.Vibration;
		SetSprite(checkVibration, Option.Instance.Vibration);
		DeviceVibrate.Play();
	}

	public void OnSound()
	{
		// Off zeroes both sliders; on restores the default levels.
		if(Option.Instance.Sound)
		{
			DeviceSound.Instance.Enable = false;
			Option.Instance.Sound = false;
			_slider.value = 0;
			_slider2.value = 0;
		}
		else
		{
			DeviceSound.Instance.Enable = true;
			Option.Instance.Sound = true;
			// Turning sound back on sets music to 0.5 and effects to 0.8 instead of restoring the
			// earlier levels.
			_slider.value = 0.5f;
			_slider2.value = 0.8f;
		}
	
		SetSprite(checkSound, Option.Instance.Sound);
		SetChannelSprite(bgmcheck, Option.Instance.Sound);
		SetChannelSprite(effectcheck, Option.Instance.Sound);
		DeviceVibrate.Play();
	}

	public void OnVolume()
	{
		DeviceSound.Instance.BGM = _slider.value;
		Enable();

		// The channel switch shows off only at exactly zero, so any value above zero, such as
		// 0.01, shows on.
		if(_slider.value == 0)
		{
			SetChannelSprite(bgmcheck, false);
		}
		else
		{
			SetChannelSprite(bgmcheck, true);
		}
	}

	public void Effect()
	{
		DeviceSound.Instance.Effect = _slider2.value;
		Enable();

		if(_slider2.value == 0)
		{
			SetChannelSprite(effectcheck, false);
		}
		else
		{
			SetChannelSprite(effectcheck, true);
		}
	}

	public void OnCredit()
	{
		DeviceVibrate.Play();
	}
	
	public void OnBack()
	{
		DeviceVibrate.Play();
		
		Application.LoadLevel("menu");
	}
	
	/// <summary>
	/// Master switches use popup_switch_bg_* sprites, while the per-channel switches use
	/// popup_switch_* through SetChannelSprite.
	/// </summary>
	void SetSprite(UISprite sprite, bool on)
	{
		sprite.spriteName = on ? "popup_switch_bg_on" : "popup_switch_bg_off";
	}
	
	void SetChannelSprite(UISprite sprite, bool on)
	{
		sprite.spriteName = on ? "popup_switch_on" : "popup_switch_off";
	}
	
	void Enable()
	{
		// Sound stays on while either slider is above zero; for example, 0 music with 0.3 effects
		// keeps it on.
		if(_slider.value == 0 && _slider2.value == 0)
		{
			Option.Instance.Sound = false;
			SetSprite(checkSound, Option.Instance.Sound);
			
			DeviceSound.Instance.Enable = Option.Instance.Sound;
		}
		else
		{
			Option.Instance.Sound = true;
			SetSprite(checkSound, Option.Instance.Sound);
			
			DeviceSound.Instance.Enable = Option.Instance.Sound;
		}
	}
	
	public void Flug()
	{
		DeviceVibrate.Play();
		
		if(!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
	
	public void Load()
	{
		// A missing vibration key defaults to 1, which means on.
		Option.Instance.Vibration = (1 == PlayerPrefs.GetInt("option_vibration", 1));
		Option.Instance.Sound = DeviceSound.Instance.Enable;
		
		if(Option.Instance.Sound)
		{
			_slider.value = DeviceSound.Instance.BGM;
			_slider2.value = DeviceSound.Instance.Effect;
		}
		else
		{
			_slider.value = 0;
			_slider2.value = 0;
		}
	}

}
