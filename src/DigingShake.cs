/*
 * Shakes the machine body. Run raises DIG_SHAKE while active but starts _Play only when no run is
 * in progress; _Play plays Clip, shakes main_body for 0.2 seconds, and clears play after one
 * second. Update jitters top_body's x and z within vibrateRange at height 12.
 */
using UnityEngine;
using System.Collections;

public class DigingShake : MonoBehaviour
{
    public AudioClip Clip;
    public GameObject main_body;
    public GameObject top_body;
    private bool play;
    public float vibrateRange = 0.015f;

    public void Run()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        GameEvent.notify(GameEvent.TAG.DIG_SHAKE);

		if (play)
		{
			return;
		}
		
		play = true;
        
		StartCoroutine("_Play");
    }

    IEnumerator _Play()
    {
        DeviceSound.Instance.Play(Clip, DeviceSound.Instance.Effect);

		float time = 0.2f;
		float amount = 1f;

        iTween.ShakeRotation(main_body, new Vector3(amount, amount, amount), time);
		yield return new WaitForSeconds(1f);
		
		play = false;
    }

    void Update ()
    {
        float xz = Random.Range(0.0f, vibrateRange);
        Vector3 change = new Vector3(xz, 12f, xz);
        top_body.transform.position = change;
    }
}
