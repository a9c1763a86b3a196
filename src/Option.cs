using UnityEngine;

/// <summary>
/// Player options, kept in PlayerPrefs as 1 or 0 and on by default. A plain class made on first
/// use, so it works before any scene object exists.
/// </summary>
public class Option {

	private static Option _instance = null;
	public static Option Instance
	{
		get
		{
			// Loaded on creation, so the cache always matches PlayerPrefs.
			if(null == _instance)
			{
				_instance = new Option();
				_instance.Load();
			}
			return _instance;
		}
	}

	private bool vibration = true;
	private bool sound = true;

	/// <summary>
	/// Cached; a set writes through to PlayerPrefs only when the value changes, since DeviceSound
	/// sets Sound every frame.
	/// </summary>
	public bool Vibration
	{
		get { return vibration; }
		set
		{
			if(vibration == value)	return;
			vibration = value;
			PlayerPrefs.SetInt("option_vibration", value ? 1 : 0);
		}
	}

	public bool Sound
	{
		get { return sound; }
		set
		{
			if(sound == value)	return;
			sound = value;
			PlayerPrefs.SetInt("option_sound", value ? 1 : 0);
		}
	}

	public void Load()
	{
		vibration = (1 == PlayerPrefs.GetInt("option_vibration", 1));
		sound = (1 == PlayerPrefs.GetInt("option_sound", 1));
	}
}
