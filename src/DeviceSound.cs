/*
 * Holds one persistent audio object with a background source and an effect source. Space toggles a
 * pause that stops time. Each frame the sound option is rewritten from the pause state, and both
 * volumes are set either to BGM and Effect or to zero.
 */
using UnityEngine;

public class DeviceSound : MonoBehaviour
{
    private static DeviceSound _instance = null;
    public static DeviceSound Instance { get { return _instance; } }
    /// <summary>
    /// A second instance destroys its own object, so the first one loaded stays as Instance across
    /// scenes.
    /// </summary>
    private void Awake() { if (null == _instance) { _instance = this; DontDestroyOnLoad(this.gameObject); } else { Destroy(this.gameObject); return; } }

	public AudioListener	listenerA;

	public float	BGM;
	public float	Effect;

	public AudioSource	source_bgm;
	public AudioSource	source_effect;

	public bool TimePause = false;
	
	public bool Enable { get { return listenerA.enabled; } set { listenerA.enabled = value; } }
	
	// Use this for initialization
	void	Start()
	{
		// The listener starts from the stored option, and Update copies it back into the option
		// while unpaused.
		Enable	= Option.Instance.Sound;
		source_bgm.loop = true;
		TimePause = false;
	}

	// Update is called once per frame
	void	Update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			TimePause = !TimePause;
		}

		// Pausing turns Option.Instance.Sound off, which mutes both sources; otherwise it follows
		// the listener, which keeps the player's sound setting.
		if (TimePause)
		{
			Time.timeScale = 0;
			Option.Instance.Sound = false;
		}
		else
		{
			Time.timeScale = 1;
			Option.Instance.Sound = Enable;
		}
		
		if (Option.Instance.Sound)
		{
			source_bgm.audio.volume = Instance.BGM;
			source_effect.audio.volume = Instance.Effect;
		}
		else
		{
			source_bgm.volume = 0;
			source_effect.volume = 0;
		}
	}

	/// <summary>
	/// Plays on the background source at BGM volume; the two-argument overload uses the effect
	/// source and scales the clip by the volume it is given.
	/// </summary>
	public void	Play(AudioClip clip)
	{
		if (!Option.Instance.Sound)
			return;

		source_bgm.audio.PlayOneShot(clip);
		source_bgm.audio.volume = Instance.BGM;
	}

	public void Play(AudioClip clip, float volume)
	{
		if (!Option.Instance.Sound)
			return;
		
		source_effect.PlayOneShot(clip, volume);
	}
	
	public void	AudioPause()
	{
		if (!Option.Instance.Sound)
			return;
		
		source_bgm.Stop();
		source_effect.Stop();
	}
}
