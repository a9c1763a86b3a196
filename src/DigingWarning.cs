/*
 * Fades this object's audio in while On is called and out otherwise, scaled per second by the
 * effect level. Update clears listen each frame, so callers must call On every frame to keep the
 * sound up.
 */
using UnityEngine;

public class DigingWarning : MonoBehaviour
{
    public bool listen;
    public float volume;

    void Update()
    {
        if (Option.Instance.Sound)
        {
            if (listen)
            {
                audio.volume += Time.deltaTime * DeviceSound.Instance.Effect;
            }
            else
            {
                audio.volume -= Time.deltaTime * DeviceSound.Instance.Effect;
            }
            volume = Mathf.Clamp01(audio.volume);
		}
        else
        {
            audio.volume = 0f;
        }
		
        listen = false;
    }

    public void On()
    {
        listen = true;
    }
}
