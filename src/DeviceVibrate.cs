/*
 * Holds one persistent vibration object. The static Play restarts a coroutine that waits for the
 * delay, starts a vibration and cancels it after the given time. Losing focus, pausing, quitting
 * or being destroyed cancels any running pulse.
 */
using UnityEngine;
using System.Collections;

public class DeviceVibrate : MonoBehaviour
{
	private static DeviceVibrate _instance = null;
	public static DeviceVibrate Instance { get { return _instance; } }
	private void Awake() { if (null == _instance) { _instance = this; DontDestroyOnLoad(this.gameObject); } else { Destroy(this.gameObject); return; } }
	
	private float	time = 1;
	private float	delay = 0;
	/// <summary>
	/// True while a pulse runs, so On vibrates only when none does and Off cancels only a running one.
	/// </summary>
	private bool	play = false;
	
	void OnDestroy() { Off(); }
	void OnApplicationFocus(bool focus) { if (false == focus) Off(); }
	void OnApplicationPause(bool pause) { if (pause) Off(); }
	void OnApplicationQuit() { Off(); }
	
	public static void Play() { Play(0.1f, 0); }
	public static void Play(float _time, float _delay)
	{
		if (!Option.Instance.Vibration)
			return;

		Instance.time	= _time;
		Instance.delay	= _delay;

		// Stopping first keeps at most one pulse coroutine running; the default overload asks for
		// 0.1 seconds with no delay.
		Instance.StopCoroutine("_Play");
		Instance.StartCoroutine("_Play");
	}

	IEnumerator	_Play()
	{
		if (0 < delay)
			yield return new WaitForSeconds(delay);

		On();
		yield return new WaitForSeconds(time);
		Off();
	}
	void	On()
	{
		if (!play)
		{
			Vibration.Vibrate(100);
			play	= true;
		}
	}
	void	Off()
	{
		if (play)
		{
			Vibration.Cancel();
			play	= false;
		}
	}
}
